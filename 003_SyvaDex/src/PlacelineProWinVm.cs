/*
 * Drives a window that places orders against basket line-book rows, either as plain orders or as
 * block deals. LaunchWinBlockPlace loads the chosen book lines into srcLineToPlaceOrd through
 * LoadSimpleItems or LoadBlockItems, and these set the exchange, order types and durations on the
 * way. Typing an absolute or percentage quantity runs cmdQtyTextChangePriceHandler. It spreads the
 * amount over the checked rows, either proportionally or row by row, splits any-exchange rows
 * between NSE and BSE, and recomputes the total. The submit and preview commands validate through
 * ValidateLines and ValidationAppBlkOrSimpOrd, then build one PlaceOrderParams or
 * AlgoExecutorStatus per row and leg, either collecting them for the slice preview or sending them
 * and closing the window. The shared _processingDistribution flag holds off RefreshLineQty while
 * rows are loaded or bulk-checked, and ResetWindow returns the shared state to its defaults.
 */
using DevExpress.Mvvm;
using MilaBex;
using SyreVex;
using OmsProtos;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Threading;
using SyvaDex.UFT_Stores;
using SyvaDex.UFT_Windows;

namespace SyvaDex
{
    /// <summary>
    /// One instance serves one window. The window passed to the constructor is used throughout to
    /// read controls, move focus, show messages and close, so the load and order paths assume it is
    /// non-null.
    /// </summary>
    public sealed class PlacelineProWinVm : BaseWinViewModel
    {
        #region Local Variables

        /// <summary>
        /// Direct handle on the window's controls: price boxes, AMO toggles, remarks box and scrip
        /// plug. Some setters reach it through ?., but the load, validation and order paths
        /// dereference it directly.
        /// </summary>
        private PlacelineProWin _windowRef;

        /// <summary>
        /// Ticks every two seconds once started. Each tick only recomputes strTotalPlcQty from the
        /// checked rows, and ResetWindow stops it.
        /// </summary>
        public DispatcherTimer quoteTimer;

        private bool _isBlockPlace = false;
        /// <summary>
        /// While true, RefreshLineQty returns at once. It is set around loading and around the bulk
        /// check handlers, so changes to single rows during those steps do not redistribute; the
        /// bulk handlers then run one refresh themselves.
        /// </summary>
        public bool _processingDistribution = false;
        private MarketWatchItem _currentScrip;
        /// <summary>
        /// Holds the book items the window was opened with. AddLineToPlaceOrder marks each new row
        /// by whether its book item is in this list, so the list must be filled before any rows are
        /// added.
        /// </summary>
        private List<LineBookItem> _lineItemsFromWin;
        private string _exchange;
        private List<string> _prodList;
        private string _prod;
        private ObservableCollection<string> _orderTypes;
        private string _type;
        private ObservableCollection<string> _orderDur;
        private string _dur;
        private ObservableCollection<string> _orderDurBse;
        private string _durBse;
        private bool showBseDur;
        private string _strTitle = "Plain Place Order";
        private string _mktProtPerc = "0";
        private string _price;
        private string _trigPrice;
        private RelayCommand _DefaultBtnCommand;
        private RelayCommand _ToggleButtonCommand;
        private RelayCommand _sliceInfoCommand;
        private RelayCommand _cmdApplyPrice;
        private RelayCommand _cmdChkUnchkLine;
        private DelegateCommand<string> _cmdChkAllLines;
        private DelegateCommand<string> _cmdChkAllUndLines;
        private DelegateCommand<string> _cmdQtyCalc;
        private bool _bInPerc;
        private bool _bNrmlDistribution;
        /// <summary>
        /// Starts true but is overwritten from the saved settings in the constructor and again on
        /// every simple load.
        /// </summary>
        private bool _bProDistribution = true;
        private string _TxtAbsQty = "0";
        private string _TxtPrcQty = "0";
        private string _strTotPlcQty = "0";
        private bool _bAnyExch;
        /// <summary>
        /// Both shares start at 100. Once nsePerc gets a valid value, its setter keeps bsePerc as
        /// the complement.
        /// </summary>
        private string _nsePerc = "100";
        private string _bsePerc = "100";
        private bool _chkAMOOrder = false;
        private bool _chkPreAMOOrder = false;
        private bool _bShowAlgoName = false;
        private bool _bShowDiscQty = false;
        private bool _bShowBseDiscQty = false;
        private bool _bDiscQtyRO = false;
        private ObservableCollection<mulPlaceLineItem> _mulPlaceLines;
        private mulPlaceLineItem _selLineOrdItem;
        /// <summary>
        /// Set true when AddLineToPlaceOrder refuses a book line, either because it cannot be
        /// allocated or because no usable scrip is found on the block path. Only ResetWindow clears
        /// it.
        /// </summary>
        public bool _isSelEI = false;
        /// <summary>
        /// Used only by the percentage mode of proportional spreading. Checked rows are grouped
        /// under "BasketOrdId|LineOrdId" keys; the dictionary is rebuilt on each percentage
        /// distribution and cleared on load and on reset.
        /// </summary>
        private Dictionary<string, List<mulPlaceLineItem>> undDSubLines = new Dictionary<string, List<mulPlaceLineItem>>();

        #endregion

        /// <summary>
        /// Wires the commands and creates the row collection, which later code clears in place and
        /// never replaces. It also reads the saved distribution mode and creates the quote timer
        /// without starting it.
        /// </summary>
        public PlacelineProWinVm(PlacelineProWin winRef)
        {
            _windowRef = winRef;

            cmdDefaultBtn = new RelayCommand(cmdDefaultBtnHandler);
            cmdToggle = new RelayCommand(cmdToggleHandler);
            cmdSliceInfo = new RelayCommand(cmdSliceInfoHandler);
            cmdApplyPrice = new RelayCommand(cmdApplyPriceHandler);
            cmdChkUnchkLine = new RelayCommand(cmdChkUnchkLinePriceHandler);
            cmdChkAll = new DelegateCommand<string>(cmdChkAllColPriceMethodHandler);
            cmdChkAllLines = new DelegateCommand<string>(cmdChkAllLinesPriceMethodHandler);
            cmdChkAllUndLines = new DelegateCommand<string>(cmdChkAllUndLinesPriceMethodHandler);
            srcLineToPlaceOrd = new ObservableCollection<mulPlaceLineItem>();
            _lineItemsFromWin = new List<LineBookItem>();

            // No rows exist yet at this point, so the bProDistribution setter skips its write back
            // to settings and only the in-memory mode changes.
            bProDistribution = NorenStores.settingsStore.GetValue(UFTConstants.PLCOrdPro, true);
            mulPlaceLineItem.SetMwRef(winRef);

            quoteTimer = new DispatcherTimer
            {
                Interval = TimeSpan.FromSeconds(2),
            };
            quoteTimer.Tick += quoteTimerTick;
        }

        #region Properties

        /// <summary>
        /// Changing the mode also switches the title between its two fixed strings. It steers
        /// quantity spreading as well, since block mode never uses the proportional rule, and it
        /// picks ProcessBlockOrd or ProcessLineOrd when orders are built.
        /// </summary>
        public bool bIsBlockPlace
        {
            get => _isBlockPlace;
            set
            {
                if (_isBlockPlace == value) return;
                _isBlockPlace = value;
                NotifyPropertyChanged(nameof(bIsBlockPlace));
                winTitle = _isBlockPlace ? "Place Block Order" : "Plain Place Order";
            }
        }
        public string winTitle
        {
            get { return _strTitle; }
            set
            {
                if (System.String.Equals(_strTitle, value, System.StringComparison.Ordinal)) return;

                _strTitle = value;
                NotifyPropertyChanged(nameof(winTitle));
            }
        }
        /// <summary>
        /// In plain mode this holds the scrip of the first loaded line, and ReloadScripData puts it
        /// back into the scrip plug. LoadBlockItems does not set it.
        /// </summary>
        public MarketWatchItem CurrentScrip
        {
            get { return _currentScrip; }
            set
            {
                if (Object.Equals(_currentScrip, value)) return;

                _currentScrip = value;
                NotifyPropertyChanged(nameof(CurrentScrip));
            }
        }

        public string Exchange
        {
            get { return _exchange; }
            set
            {
                if (System.String.Equals(_exchange, value, System.StringComparison.Ordinal)) return;

                try
                {
                    _exchange = value;
                    NotifyPropertyChanged(nameof(Exchange));

                    // A null value, as ResetWindow sets, only stores and announces null. The
                    // product, order type and duration lists keep their last contents for the next
                    // load.
                    if (value == null) return;
                    // Each non-null exchange reloads the product, type and duration lists. The
                    // second duration list is always loaded for BSE, whatever the exchange, and
                    // feeds SelectedBseOrderDur.
                    ProdList = NorenStores.userData.GetProductTypes(_exchange, UFTConstants.OrderMode.Regular, true, false, false, string.Empty);
                    OrderTypes = new ObservableCollection<string>(NorenStores.userData.GetOrderTypes(UFTConstants.OrderMode.Regular, _exchange, string.Empty));
                    OrderDur = new ObservableCollection<string>(NorenStores.userData.GetOrderDurations(UFTConstants.OrderMode.Regular, _exchange, string.Empty));
                    OrderDurBse = new ObservableCollection<string>(NorenStores.userData.GetOrderDurations(UFTConstants.OrderMode.Regular, "BSE", string.Empty));
                    // Selecting the first entries fires their setters. SelectedOrderType may
                    // retype MKT-booked rows, and SelectedOrderDur re-checks the
                    // disclosed-quantity box.
                    if (OrderTypes.Count > 0) SelectedOrderType = OrderTypes[0];
                    if (OrderDur.Count > 0) SelectedOrderDur = OrderDur[0];
                    if (OrderDurBse.Count > 0) SelectedBseOrderDur = OrderDurBse[0];

                    if (_windowRef != null)
                    {
                        // The price and trigger price boxes are editable only when the exchange
                        // equals PlcConstants.PRICE_EDIT_EXCHANGE; on every other exchange both
                        // are disabled.
                        _windowRef._coedPrice.IsEnabled = _exchange == PlcConstants.PRICE_EDIT_EXCHANGE ? true : false;
                        _windowRef._coedTrigPrc.IsEnabled = _exchange == PlcConstants.PRICE_EDIT_EXCHANGE ? true : false;
                        DataValidator.UpdateDisclosedQtyField(_windowRef._coedDiscQty, _exchange, SelectedOrderDur, null);
                    }
                }
                catch (Exception ex)
                {
                    // A failure while reloading is logged and swallowed. Lists already replaced
                    // before the failure stay replaced, and the exchange keeps its new value.
                    UFT_Helper.LogException(ex);
                }
            }
        }
        public List<string> ProdList
        {
            get { return _prodList; }
            set
            {
                if (object.Equals(_prodList, value)) return;

                _prodList = value;
                NotifyPropertyChanged(nameof(ProdList));
            }
        }
        public string SelectedProduct
        {
            get { return _prod; }
            set
            {
                if (System.String.Equals(_prod, value, System.StringComparison.Ordinal)) return;

                _prod = value;
                NotifyPropertyChanged(nameof(SelectedProduct));
            }
        }
        public ObservableCollection<string> OrderTypes
        {
            get { return _orderTypes; }
            set
            {
                if (Object.Equals(_orderTypes, value)) return;

                _orderTypes = value;
                NotifyPropertyChanged(nameof(OrderTypes));
            }
        }
        public string SelectedOrderType
        {
            get { return _type; }
            set
            {
                if (System.String.Equals(_type, value, System.StringComparison.Ordinal)) return;

                _type = value;
                NotifyPropertyChanged(nameof(SelectedOrderType));
                if (srcLineToPlaceOrd != null)
                {
                    foreach (var item in srcLineToPlaceOrd)
                    {
                        // Only rows whose book PriceType is MKT take the newly chosen type, and
                        // none do when SPL is chosen; rows booked as LMT or any other type keep
                        // their own. Example: choosing LMT turns a MKT-booked row to LMT, while
                        // choosing SPL leaves that row as it was.
                        if (item.lineItem.PriceType == PlcConstants.OrdTypeLMT || _type == PlcConstants.OrdTypeSPL || item.lineItem.PriceType != PlcConstants.OrdTypeMKT) continue;
                        item.strSelOrdType = _type;
                    }
                }
            }
        }
        public ObservableCollection<string> OrderDur
        {
            get { return _orderDur; }
            set
            {
                if (Object.Equals(_orderDur, value)) return;

                _orderDur = value;
                NotifyPropertyChanged(nameof(OrderDur));
            }
        }
        public string SelectedOrderDur
        {
            get { return _dur; }
            set
            {
                if (System.String.Equals(_dur, value, System.StringComparison.Ordinal)) return;

                _dur = value;
                NotifyPropertyChanged(nameof(SelectedOrderDur));
                // The disclosed-quantity box is re-checked against the current exchange and the
                // new duration. The window may still be null here, hence the ?. access.
                DataValidator.UpdateDisclosedQtyField(_windowRef?._coedDiscQty, Exchange, _dur, null);
            }
        }
        public ObservableCollection<string> OrderDurBse
        {
            get { return _orderDurBse; }
            set
            {
                if (Object.Equals(_orderDurBse, value)) return;

                _orderDurBse = value;
                NotifyPropertyChanged(nameof(OrderDurBse));
            }
        }
        public string SelectedBseOrderDur
        {
            get { return _durBse; }
            set
            {
                if (System.String.Equals(_durBse, value, System.StringComparison.Ordinal)) return;

                _durBse = value;
                NotifyPropertyChanged(nameof(SelectedBseOrderDur));

                // Rows take the BSE duration from here only when any-exchange rows were loaded.
                // Otherwise each row keeps its own BseSelectedDuration, which
                // ValidationAppBlkOrSimpOrd fills from this value when it is empty.
                if (srcLineToPlaceOrd != null && _bAnyExch)
                {
                    foreach (var item in srcLineToPlaceOrd)
                    {
                        item.BseSelectedDuration = _durBse;
                    }
                }
            }
        }
        public bool bShowBseDur
        {
            get { return showBseDur; }
            set
            {
                if (showBseDur == value) return;
                showBseDur = value;
                NotifyPropertyChanged(nameof(bShowBseDur));
            }
        }

        public string mktProtPerc
        {
            get { return _mktProtPerc; }
            set
            {
                if (System.String.Equals(_mktProtPerc, value, System.StringComparison.Ordinal)) return;

                _mktProtPerc = value;
                NotifyPropertyChanged(nameof(mktProtPerc));
            }
        }
        public string Price
        {
            get { return _price; }
            set
            {
                if (System.String.Equals(_price, value, System.StringComparison.Ordinal)) return;

                _price = value;
                NotifyPropertyChanged(nameof(Price));
                if (srcLineToPlaceOrd != null)
                {
                    foreach (var item in srcLineToPlaceOrd)
                    {
                        // A positive window price turns MKT rows into LMT, but only where LMT is
                        // among the row's allowed types. Example: a Price of "101.5" on a MKT row
                        // that offers LMT makes it LMT, and the step below then gives it 101.5. A
                        // Price of "0" leaves MKT rows as MKT.
                        if (GeneralConvertor.GetDoubleValue(_price) > 0
                            && item.strSelOrdType == PlcConstants.OrdTypeMKT && item.srcOrdTypes.Contains(PlcConstants.OrdTypeLMT))
                            item.strSelOrdType = PlcConstants.OrdTypeLMT;

                        // Only LMT, SL and SPL rows receive the price. It goes into both ordPrice
                        // and bsePrice, so the two legs of an any-exchange row start at the same
                        // price until edited apart.
                        if (item.strSelOrdType == PlcConstants.OrdTypeLMT || item.strSelOrdType == PlcConstants.OrdTypeSL
                            || item.strSelOrdType == PlcConstants.OrdTypeSPL)
                        {
                            item.ordPrice = value;
                            item.bsePrice = value;
                        }
                    }
                }
            }
        }
        public string TriggerPrice
        {
            get { return _trigPrice; }
            set
            {
                if (System.String.Equals(_trigPrice, value, System.StringComparison.Ordinal)) return;

                _trigPrice = value;
                NotifyPropertyChanged(nameof(TriggerPrice));
                if (srcLineToPlaceOrd != null)
                {
                    foreach (var item in srcLineToPlaceOrd)
                    {
                        // Only SL and SLMKT rows carry a trigger; rows of other types keep
                        // whatever trigger they had.
                        if (item.strSelOrdType == PlcConstants.OrdTypeSL || item.strSelOrdType == PlcConstants.OrdTypeSLMKT)
                            item.trigPrice = value;
                    }
                }
            }
        }
        public RelayCommand cmdDefaultBtn
        {
            get { return _DefaultBtnCommand; }
            set
            {
                if (object.Equals(_DefaultBtnCommand, value)) return;
                _DefaultBtnCommand = value;
                NotifyPropertyChanged(nameof(cmdDefaultBtn));
            }

        }
        public RelayCommand cmdToggle
        {
            get { return _ToggleButtonCommand; }
            set
            {
                if (object.Equals(_ToggleButtonCommand, value)) return;
                _ToggleButtonCommand = value;
                NotifyPropertyChanged(nameof(cmdToggle));
            }

        }
        public RelayCommand cmdSliceInfo
        {
            get { return _sliceInfoCommand; }
            set
            {
                if (object.Equals(_sliceInfoCommand, value)) return;
                _sliceInfoCommand = value;
                NotifyPropertyChanged(nameof(cmdSliceInfo));
            }

        }
        public RelayCommand cmdApplyPrice
        {
            get { return _cmdApplyPrice; }
            set
            {
                if (object.Equals(_cmdApplyPrice, value)) return;
                _cmdApplyPrice = value;
                NotifyPropertyChanged(nameof(cmdApplyPrice));
            }

        }
        public RelayCommand cmdChkUnchkLine
        {
            get { return _cmdChkUnchkLine; }
            set
            {
                if (object.Equals(_cmdChkUnchkLine, value)) return;
                _cmdChkUnchkLine = value;
                NotifyPropertyChanged(nameof(cmdChkUnchkLine));
            }

        }
        /// <summary>
        /// Backed by the _cmdQtyCalc field and bound in the constructor to
        /// cmdChkAllColPriceMethodHandler, which checks or unchecks every row.
        /// </summary>
        public DelegateCommand<string> cmdChkAll
        {
            get { return _cmdQtyCalc; }
            set
            {
                if (object.Equals(_cmdQtyCalc, value)) return;
                _cmdQtyCalc = value;
                NotifyPropertyChanged(nameof(cmdChkAll));
            }

        }
        public DelegateCommand<string> cmdChkAllLines
        {
            get { return _cmdChkAllLines; }
            set
            {
                if (object.Equals(_cmdChkAllLines, value)) return;
                _cmdChkAllLines = value;
                NotifyPropertyChanged(nameof(cmdChkAllLines));
            }

        }
        public DelegateCommand<string> cmdChkAllUndLines
        {
            get { return _cmdChkAllUndLines; }
            set
            {
                if (object.Equals(_cmdChkAllUndLines, value)) return;
                _cmdChkAllUndLines = value;
                NotifyPropertyChanged(nameof(cmdChkAllUndLines));
            }

        }
        public bool bInPerc
        {
            get { return _bInPerc; }
            set
            {
                if (_bInPerc == value) return;
                _bInPerc = value;
                NotifyPropertyChanged(nameof(bInPerc));

                // Switching between absolute and percentage entry clears both boxes. Each box that
                // was not already "0" re-runs distribution, which zeroes every row's quantity and
                // the total.
                txtQtyAbs = "0";
                txtQtyPerc = "0";
            }
        }
        public bool bProDistribution
        {
            get { return _bProDistribution; }
            set
            {
                if (_bProDistribution == value) return;
                _bProDistribution = value;
                NotifyPropertyChanged(nameof(bProDistribution));
                // A mode change clears both quantity boxes, zeroing the rows as above, and keeps
                // bNrmlDistribution set to the opposite of this flag.
                txtQtyAbs = "0";
                txtQtyPerc = "0";
                bNrmlDistribution = _bProDistribution == true ? false : true;
                // The choice is saved to settings only when rows are loaded, so the initial read
                // in the constructor is never written back.
                if (srcLineToPlaceOrd == null || srcLineToPlaceOrd.Count == 0) return;
                NorenStores.settingsStore.SetValue(UFTConstants.PLCOrdPro, _bProDistribution, true);
            }
        }
        public bool bNrmlDistribution
        {
            get { return _bNrmlDistribution; }
            set
            {
                if (_bNrmlDistribution == value) return;
                _bNrmlDistribution = value;
                NotifyPropertyChanged(nameof(bNrmlDistribution));
            }
        }
        /// <summary>
        /// Every change redistributes at once with the absolute flag set. The percentage box below
        /// does the same with the flag cleared.
        /// </summary>
        public string txtQtyAbs
        {
            get { return _TxtAbsQty; }
            set
            {
                if (System.String.Equals(_TxtAbsQty, value, System.StringComparison.Ordinal)) return;

                _TxtAbsQty = value;
                NotifyPropertyChanged(nameof(txtQtyAbs));
                cmdQtyTextChangePriceHandler(_TxtAbsQty, true);

            }
        }
        public string txtQtyPerc
        {
            get { return _TxtPrcQty; }
            set
            {
                if (System.String.Equals(_TxtPrcQty, value, System.StringComparison.Ordinal)) return;

                _TxtPrcQty = value;
                NotifyPropertyChanged(nameof(txtQtyPerc));
                cmdQtyTextChangePriceHandler(_TxtPrcQty, false);
            }
        }
        /// <summary>
        /// Shows the summed quantity of checked rows. cmdCalcTotalPricePrice and the quote timer
        /// write it, and each redistribution first resets it to "0".
        /// </summary>
        public string strTotalPlcQty
        {
            get { return _strTotPlcQty; }
            set
            {
                if (string.Equals(_strTotPlcQty, value, StringComparison.Ordinal)) return;
                _strTotPlcQty = value;
                NotifyPropertyChanged(nameof(strTotalPlcQty));
            }
        }
        /// <summary>
        /// True when any loaded line's segment equals PlcConstants.ANY_EXCHANGE. It gates the
        /// NSE/BSE split, the push of the BSE duration to rows, and the share checks in
        /// ValidateLines.
        /// </summary>
        public bool bAnyExch
        {
            get { return _bAnyExch; }
            set
            {
                if (_bAnyExch == value) return;
                _bAnyExch = value;
                NotifyPropertyChanged(nameof(bAnyExch));
            }
        }
        public string nsePerc
        {
            get { return _nsePerc; }
            set
            {
                if (string.Equals(_nsePerc, value, StringComparison.Ordinal)) return;
                _nsePerc = value;
                NotifyPropertyChanged(nameof(nsePerc));
                // A blank value, or one outside 0 to 100 after parsing, leaves bsePerc as it was.
                // The value itself is still stored, and ValidateLines rejects it later.
                if (string.IsNullOrWhiteSpace(_nsePerc)) return;
                double NSE = GeneralConvertor.GetDoubleValue(_nsePerc);
                if (NSE > 100 || NSE < 0) return;
                // The BSE share is the complement of the NSE share. Example: "70" gives bsePerc
                // "30", and "33.5" gives "66.5".
                bsePerc = (100 - NSE).ToString();
                if (bAnyExch)
                {
                    // With any-exchange rows loaded, the active box is re-run so the NSE/BSE split
                    // follows the new share. The second argument is true when the absolute box is
                    // the active one.
                    string strQty = bInPerc ? txtQtyPerc : txtQtyAbs;
                    cmdQtyTextChangePriceHandler(strQty, !bInPerc);
                }
            }
        }
        /// <summary>
        /// Some of the lines opened already have orders placed under them (their unallocated
        /// quantity is below the line quantity), so the window would change placed orders.
        /// </summary>
        public bool IsModifyMode
        {
            get
            {
                if (srcLineToPlaceOrd == null) return false;
                foreach (mulPlaceLineItem item in srcLineToPlaceOrd)
                {
                    if (item?.lineItem != null && item.lineItem.UnAllocatedQty < item.lineItem.Qtytofill) return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Either this flag or IsPreAMO makes both order builders skip algo rows. On submit, each
        /// flag also adds its own confirmation box.
        /// </summary>
        public bool IsAMO
        {
            get { return _chkAMOOrder; }
            set
            {
                if (_chkAMOOrder == value) return;
                _chkAMOOrder = value;
                NotifyPropertyChanged(nameof(IsAMO));
            }
        }
        public bool IsPreAMO
        {
            get { return _chkPreAMOOrder; }
            set
            {
                if (_chkPreAMOOrder == value) return;
                _chkPreAMOOrder = value;
                NotifyPropertyChanged(nameof(IsPreAMO));
            }
        }
        public bool bShowAlgoNameCol
        {
            get { return _bShowAlgoName; }
            set
            {
                if (_bShowAlgoName == value) return;
                _bShowAlgoName = value;
                NotifyPropertyChanged(nameof(bShowAlgoNameCol));
            }
        }
        public bool bShowDiscQtyCol
        {
            get { return _bShowDiscQty; }
            set
            {
                if (_bShowDiscQty == value) return;
                _bShowDiscQty = value;
                NotifyPropertyChanged(nameof(bShowDiscQtyCol));
            }
        }
        public bool bShowBseDiscQtyCol
        {
            get { return _bShowBseDiscQty; }
            set
            {
                if (_bShowBseDiscQty == value) return;
                _bShowBseDiscQty = value;
                NotifyPropertyChanged(nameof(bShowBseDiscQtyCol));
            }
        }
        /// <summary>
        /// Block loading sets this true and ResetWindow sets it back to false.
        /// </summary>
        public bool bReadOnlyDiscQtyCol
        {
            get { return _bDiscQtyRO; }
            set
            {
                if (_bDiscQtyRO == value) return;
                _bDiscQtyRO = value;
                NotifyPropertyChanged(nameof(bReadOnlyDiscQtyCol));
            }
        }
        public string bsePerc
        {
            get { return _bsePerc; }
            set
            {
                if (string.Equals(_bsePerc, value, StringComparison.Ordinal)) return;
                _bsePerc = value;
                NotifyPropertyChanged(nameof(bsePerc));
            }
        }
        /// <summary>
        /// Created once in the constructor and only cleared in place afterwards. The setter's
        /// change notice therefore fires only if another collection is assigned.
        /// </summary>
        public ObservableCollection<mulPlaceLineItem> srcLineToPlaceOrd
        {
            get { return _mulPlaceLines; }
            set
            {
                if (object.Equals(_mulPlaceLines, value)) return;
                _mulPlaceLines = value;
                NotifyPropertyChanged(nameof(srcLineToPlaceOrd));
            }
        }
        /// <summary>
        /// The row that the single check-toggle command flips.
        /// </summary>
        public mulPlaceLineItem selLineOrdItem
        {
            get { return _selLineOrdItem; }
            set
            {
                if (object.Equals(_selLineOrdItem, value)) return;
                _selLineOrdItem = value;
                NotifyPropertyChanged(nameof(selLineOrdItem));
            }
        }

        #endregion //Properties

        #region Event Handlers
        /// <summary>
        /// Flips between absolute and percentage entry, which clears both boxes through bInPerc,
        /// and moves focus to the window's _cEdit control.
        /// </summary>
        private void cmdQtyCalcPriceHandler()
        {
            bInPerc = !bInPerc;
            _windowRef?._cEdit.Focus();
        }
        /// <summary>
        /// Central redistribution step, reached from both quantity boxes, from nsePerc and from
        /// RefreshLineQty. It zeroes everything, spreads the entered amount, splits any-exchange
        /// legs, sums the total and finally runs the block price checks.
        /// </summary>
        private void cmdQtyTextChangePriceHandler(string strQty, bool isAbsQtyChanged)
        {
            // The total and every row are zeroed first. Empty or non-positive input therefore
            // stops after this and leaves all rows at "0".
            strTotalPlcQty = $"{0}";
            if (srcLineToPlaceOrd == null || srcLineToPlaceOrd.Count == 0) return;
            foreach (var item in srcLineToPlaceOrd)
            {
                item.qtyToPlc = $"{0}";
            }
            if (GeneralConvertor.GetDoubleValue(strQty) <= 0) return;
            // Proportional spreading through cmdProQtyTextChangeHandler runs only when
            // bProDistribution is on and the window is not in block mode. In every other case
            // cmdRegQtyTextChangeHandler fills each row on its own.
            if (bProDistribution == true && bIsBlockPlace == false) cmdProQtyTextChangeHandler(strQty, isAbsQtyChanged);
            else cmdRegQtyTextChangeHandler(strQty, isAbsQtyChanged);
            // The order of these steps matters. The NSE/BSE split reads the fresh qtyToPlc values,
            // the total sums them, and the block price check reads the split legs.
            cmdQtyUpdatePriceHandler();
            cmdCalcTotalPricePrice();
            cmdProtectionPriceChangeHandler();
        }
        /// <summary>
        /// Spreads one target over the checked rows in proportion to what each row can still take.
        /// Plain rows, those with no AlgoName, are served first by UnAllocatedQty; whatever is left
        /// then goes across algo rows by UnPlacedQty.
        /// </summary>
        private void cmdProQtyTextChangeHandler(string strQty, bool absQty)
        {
            double staticVal = 0;
            double unPlacedSubCode = 0;
            List<mulPlaceLineItem> allSubLines = new List<mulPlaceLineItem>();
            List<mulPlaceLineItem> allUndLines = new List<mulPlaceLineItem>();
            if (absQty)
            {
                // The absolute target is rounded to the first row's lot size before spreading, so
                // the first row's scrip stands for every row.
                long currentQty = GeneralConvertor.GetLongValue(strQty);
                GeneralConvertor.RoundOffToLotSize(ref currentQty, srcLineToPlaceOrd[0].lineItem.ScripInfo?.ScripInfo);
                strQty = currentQty.ToString();
                // A target that rounds to zero or below leaves every row at zero and ends the
                // spreading.
                if (currentQty <= 0)
                {
                    foreach (var item in srcLineToPlaceOrd)
                    {
                        item.qtyToPlc = $"{0}";
                    }
                    return;
                }
                //Pro ABS Calculation of Qty
                foreach (var item in srcLineToPlaceOrd)
                {
                    // Unchecked rows neither receive quantity nor count toward the shares of the
                    // others.
                    if (item.bChecked == false) continue;
                    // Plain rows add their UnAllocatedQty into staticVal and algo rows add their
                    // UnPlacedQty into unPlacedSubCode. These sums are the denominators for the
                    // two stages.
                    if (string.IsNullOrWhiteSpace(item.lineItem.AlgoName))
                    {
                        allUndLines.Add(item);
                        staticVal += item.lineItem.UnAllocatedQty;
                    }
                    else
                    {
                        allSubLines.Add(item);
                        unPlacedSubCode += item.lineItem.UnPlacedQty;
                    }
                }
                double changingVal = GeneralConvertor.GetLongValue(strQty);
                // Plain rows come first, and only an undistributed remainder reaches the algo
                // rows. Example, assuming lot rounding leaves these values unchanged: a target of
                // 100 over plain rows able to take 30 and 40 fills them to 30 and 40 and passes 30
                // on to the algo rows.
                double remainingQty = ProQtyTextChangeInternalMethod(false, allUndLines, changingVal, staticVal);
                if (remainingQty > 0)
                {
                    remainingQty = ProQtyTextChangeInternalMethod(true, allSubLines, remainingQty, unPlacedSubCode);
                }
                // Any amount still left means the rows could not absorb the whole target. The rows
                // keep the partial spread, and the message reports how much was spread. Example: a
                // target of 100 with 20 left over reports "Placed Qty 80".
                if (remainingQty > 0)
                {
                    long remTotal = currentQty - (long)remainingQty;
                    if (remTotal > 0)
                    {
                        string message = "Error While Distributing Qty. Placed Qty " + remTotal.ToString();
                        UFT_Helper.ShowMessageBox(_windowRef, "Incomplete Distribution", message, NorenConstants.IconType.Information);
                        return;
                    }
                }
            }
            else
            {
                // Percentage mode caps the entry at 100 and spreads per book line, not across all
                // rows together.
                double percVal = GeneralConvertor.GetDoubleValue(strQty);
                if (percVal > 100) percVal = 100;
                undDSubLines.Clear();
                foreach (var item in srcLineToPlaceOrd)
                {
                    if (item.bChecked)
                    {
                        //Group by Basket & Line Item.
                        string undBasketKey = item.lineItem.BasketOrdId + "|" + item.lineItem.LineOrdId;
                        if (!undDSubLines.ContainsKey(undBasketKey))
                            undDSubLines.Add(undBasketKey, new List<mulPlaceLineItem>());
                        undDSubLines[undBasketKey].Add(item);
                    }
                }
                foreach (var item in undDSubLines)
                {
                    // The denominators and both lists are reset for each group, so every book line
                    // is spread on its own.
                    staticVal = unPlacedSubCode = 0;
                    allUndLines.Clear();
                    allSubLines.Clear();

                    // Each group's target comes from the book line's full Qtytofill, re-read from
                    // the store. A group whose book line can no longer be found is skipped and its
                    // rows stay at zero.
                    LineBookItem undRema = NorenStores.bluStore.GetBluBkLine(item.Value[0].lineItem.BasketOrdId, item.Value[0].lineItem.LineOrdId, string.Empty);
                    if (undRema == null) continue;
                    // The target is the percentage of Qtytofill, truncated and then lot-rounded.
                    // Example: a Qtytofill of 200 at 25 gives 50, and at 33 gives 66. A target
                    // that rounds to zero or below skips the group.
                    long undPrcQ = (long)(undRema.Qtytofill * (percVal / 100));
                    GeneralConvertor.RoundOffToLotSize(ref undPrcQ, item.Value[0].lineItem.ScripInfo.ScripInfo);
                    if (undPrcQ <= 0)
                        continue;

                    foreach (var subItem in item.Value)
                    {
                        if (string.IsNullOrWhiteSpace(subItem.lineItem.AlgoName))
                        {
                            allUndLines.Add(subItem);
                            staticVal += subItem.lineItem.UnAllocatedQty;
                        }
                        else
                        {
                            allSubLines.Add(subItem);
                            unPlacedSubCode += subItem.lineItem.UnPlacedQty;
                        }
                    }
                    // Uses the same two stages as the absolute path. Any remainder left here is
                    // dropped without a message.
                    double remainingQty = ProQtyTextChangeInternalMethod(false, allUndLines, (double)undPrcQ, staticVal);
                    if (remainingQty > 0)
                    {
                        remainingQty = ProQtyTextChangeInternalMethod(true, allSubLines, remainingQty, unPlacedSubCode);
                    }
                }
            }
        }
        /// <summary>
        /// Spreads changingVal over filteredList in proportion to each row's capacity out of
        /// staticVal. Capacity is UnPlacedQty when isWillChange is set and UnAllocatedQty
        /// otherwise. Results are written into each row's qtyToPlc. A null or empty list returns
        /// changingVal unchanged so the caller can pass it on; otherwise the method returns 0 when
        /// the rows add up to the target and the shortfall when they add up to less.
        /// </summary>
        private double ProQtyTextChangeInternalMethod(bool isWillChange, List<mulPlaceLineItem> filteredList, double changingVal, double staticVal)
        {
            if (filteredList == null || filteredList.Count == 0) return changingVal;
            double maxPrice = 0;
            long maxVal;
            double totalDistributed = 0;
            mulPlaceLineItem maxLine = null;
            foreach (var item in filteredList)
            {
                // localQty and staticQty read the same capacity: the first sets the row's share
                // and the second caps it.
                long localQty = isWillChange ? item.lineItem.UnPlacedQty : item.lineItem.UnAllocatedQty;
                long staticQty = isWillChange ? item.lineItem.UnPlacedQty : item.lineItem.UnAllocatedQty;
                // Rows with no capacity are skipped and keep the zero the caller wrote beforehand.
                if (localQty == 0)
                    continue;

                // Each share is rounded up. Example: capacities 1, 1 and 1 (so staticVal is 3)
                // with a target of 2 give ceil(0.67) = 1 each, which adds up to 3.
                double calcQty = Math.Ceiling((double)localQty / (double)staticVal * (double)changingVal);
                maxVal = (long)calcQty;
                // The row with the largest raw share is remembered as maxLine; on a tie the first
                // such row wins. maxLine later absorbs any gap left by the rounding.
                if ((double)maxVal > maxPrice)
                {
                    maxPrice = (double)maxVal;
                    maxLine = item;
                }
                // The share is then lot-rounded and capped at the row's capacity before it is
                // written and added to the running total.
                GeneralConvertor.RoundOffToLotSize(ref maxVal, item.lineItem.ScripInfo.ScripInfo);
                if (maxVal > staticQty) maxVal = staticQty;

                item.qtyToPlc = maxVal.ToString();
                totalDistributed += maxVal;
            }

            // When the rows do not add up to the target, maxLine's raw share is moved by the gap,
            // floored at zero, lot-rounded and capped. Continuing the 1, 1, 1 example: 3 exceeds
            // 2, so the first row's share of 1 drops to 0, leaving 0, 1 and 1.
            if ((totalDistributed != changingVal) && maxPrice != 0 && maxLine != null)
            {
                if (totalDistributed > changingVal)
                    maxPrice -= totalDistributed - changingVal;
                else maxPrice += changingVal - totalDistributed;
                if (maxPrice <= 0) maxPrice = 0;
                long qty = (long)maxPrice;
                GeneralConvertor.RoundOffToLotSize(ref qty, maxLine.lineItem.ScripInfo.ScripInfo);
                long currentVal = isWillChange ? maxLine.lineItem.UnPlacedQty : maxLine.lineItem.UnAllocatedQty;
                if (qty > currentVal) qty = currentVal;
                maxLine.qtyToPlc = qty.ToString();
            }
            // Recounts from the values actually written to the rows. An exact match returns 0, and
            // a shortfall returns the missing amount for the caller to pass to the next stage.
            totalDistributed = 0;
            foreach (var item in filteredList)
            {
                totalDistributed += GeneralConvertor.GetLongValue(item.qtyToPlc);
            }
            if (totalDistributed == changingVal) return 0;
            if (totalDistributed < changingVal) return changingVal - totalDistributed;

            //Decrementing Changed Code
            long remQty = (long)totalDistributed - (long)changingVal;
            // The rows still exceed the target, so the excess is trimmed row by row in list order.
            // A row holding exactly one lot can give up that lot, a larger row can give up all but
            // one lot, and rows below one lot are passed over. The first row that can cover what
            // is left loses just that amount. Example: lot size 1, excess 1, and a first row at 5
            // drops to 4.
            foreach (var item in filteredList)
            {
                long itemQty = GeneralConvertor.GetLongValue(item.qtyToPlc);
                if (itemQty < item.lineItem.ScripInfo.ScripInfo.LotSize) continue;
                long lotSize = 0;
                if (itemQty == item.lineItem.ScripInfo.ScripInfo.LotSize)
                {
                    lotSize = item.lineItem.ScripInfo.ScripInfo.LotSize;
                }
                else
                {
                    lotSize = itemQty - item.lineItem.ScripInfo.ScripInfo.LotSize;
                }
                if (remQty <= lotSize)
                {
                    item.qtyToPlc = (itemQty - remQty).ToString();
                    break;
                }
                item.qtyToPlc = (itemQty - lotSize).ToString();
                remQty -= lotSize;
            }
            foreach (var item in filteredList)
            {
                totalDistributed += GeneralConvertor.GetLongValue(item.qtyToPlc);
            }
            return changingVal - totalDistributed;
        }
        /// <summary>
        /// Fills each checked row on its own, with no sharing between rows: either the same
        /// absolute amount capped by the row's capacity, or the same percentage of each row's own
        /// capacity.
        /// </summary>
        private void cmdRegQtyTextChangeHandler(string strQty, bool absQty)
        {
            if (absQty)
            {
                long changingVal = GeneralConvertor.GetLongValue(strQty);
                // Absolute input is lot-rounded with the first row's scrip, as in the proportional
                // path.
                GeneralConvertor.RoundOffToLotSize(ref changingVal, srcLineToPlaceOrd[0].lineItem.ScripInfo?.ScripInfo);
                strQty = changingVal.ToString();
                if (changingVal <= 0)
                {
                    foreach (var item in srcLineToPlaceOrd)
                    {
                        item.qtyToPlc = $"{0}";
                    }
                    return;
                }
                foreach (var item in srcLineToPlaceOrd)
                {
                    if (item.bChecked == false) continue;

                    // Plain rows are capped at UnAllocatedQty and algo rows at UnPlacedQty.
                    // Example: entering 100 gives 60 to a row that can take 60 and 100 to a row
                    // that can take 150, so the total can exceed the amount entered.
                    if (string.IsNullOrWhiteSpace(item.lineItem.AlgoName))
                        item.qtyToPlc = (changingVal > item.lineItem.UnAllocatedQty ? item.lineItem.UnAllocatedQty : changingVal).ToString();
                    else item.qtyToPlc = (changingVal > item.lineItem.UnPlacedQty ? item.lineItem.UnPlacedQty : changingVal).ToString();
                }
            }
            else
            {
                double changingVal = GeneralConvertor.GetDoubleValue(strQty);
                if (changingVal > 100) changingVal = 100;
                foreach (var item in srcLineToPlaceOrd)
                {
                    if (item.bChecked == false) continue;
                    long localQty = 0;
                    if (string.IsNullOrWhiteSpace(item.lineItem.AlgoName))
                        localQty = item.lineItem.UnAllocatedQty;
                    else localQty = item.lineItem.UnPlacedQty;
                    // Takes the percentage of the row's own capacity and truncates it before lot
                    // rounding. Example: 25 percent of 90 gives 22.
                    long changeValue = (long)(localQty * (changingVal / 100));
                    GeneralConvertor.RoundOffToLotSize(ref changeValue, item.lineItem.ScripInfo.ScripInfo);
                    item.qtyToPlc = changeValue.ToString();
                }
            }
        }
        /// <summary>
        /// Sums qtyToPlc over checked rows only. For any-exchange rows this is the combined NSE and
        /// BSE amount, not the two legs counted separately.
        /// </summary>
        private void cmdCalcTotalPricePrice()
        {
            long total = 0;
            foreach (var item in srcLineToPlaceOrd)
            {
                if (item.bChecked == false) continue;
                total += GeneralConvertor.GetLongValue(item.qtyToPlc);
            }
            strTotalPlcQty = total.ToString();
        }
        /// <summary>
        /// Splits each checked any-exchange row's quantity into NSEQty and BSEQty. It does nothing
        /// unless any-exchange rows were loaded.
        /// </summary>
        private void cmdQtyUpdatePriceHandler()
        {
            if (bAnyExch == false) return;
            double nse = GeneralConvertor.GetDoubleValue(nsePerc);
            double bse = GeneralConvertor.GetDoubleValue(bsePerc);
            foreach (var item in srcLineToPlaceOrd)
            {
                if (item.bChecked == false) continue;
                // Rows on a fixed segment keep their quantity unsplit.
                if (item.lineItem.ExchSeg != PlcConstants.ANY_EXCHANGE) continue;
                long Qty = GeneralConvertor.GetLongValue(item.qtyToPlc);

                if (Qty <= 0) continue;
                // A fixed execution venue takes the whole quantity and the other leg gets zero.
                // Otherwise the NSE share comes from nsePerc.
                if (item.lineItem.ExeVenue == "NSE")
                {
                    item.NSEQty = item.qtyToPlc;
                    item.BSEQty = $"{0}";
                }
                else if (item.lineItem.ExeVenue == "BSE")
                {
                    item.NSEQty = $"{0}";
                    item.BSEQty = item.qtyToPlc;
                }
                else
                {
                    // The NSE share is truncated, then lot-rounded, and BSE gets the rest, so the
                    // two legs always add up to Qty. Example: Qty 100 at 60 percent gives 60 and
                    // 40; at 33.3 percent it gives 33 and 67 before any lot rounding.
                    long nseNow = (long)(Qty * (nse / 100));
                    GeneralConvertor.RoundOffToLotSize(ref nseNow, item.lineItem.ScripInfo.ScripInfo);
                    item.NSEQty = nseNow.ToString();
                    item.BSEQty = $"{Qty - nseNow}";
                }
                item.CalcNsebseQty();
            }
        }
        /// <summary>
        /// Preview command. It builds the order list without sending anything and opens the
        /// SlicePreview window with it.
        /// </summary>
        internal void cmdSliceInfoPriceHandler()
        {
            if (srcLineToPlaceOrd?.Count == 0) return;
            List<SlicePreviewItem> lstSlicePreview = ProcessOrdEntryHandler(true);
            // When the preview yields nothing, a message appears only if a checked row carries
            // error text in strErr. The loop stops at the first such row.
            if (lstSlicePreview == null || lstSlicePreview.Count == 0)
            {
                bool isError = false;
                foreach (var item in srcLineToPlaceOrd)
                {
                    if (item.bChecked == false) continue;
                    if (isError) continue;
                    if (!string.IsNullOrWhiteSpace(item.strErr))
                    {
                        isError = true;
                        break;
                    }
                }
                if (isError)
                {
                    UFT_Helper.ShowMessageBox(_windowRef, "Order Check Failed", "Please Tick Any Checkboxes against Lines for which you need to check Error Message(s).", NorenConstants.IconType.Error);
                }
                return;
            }
            NorenStores.uft_GCommands.OpenWindow("SlicePreview", new object[] { lstSlicePreview });
        }
        /// <summary>
        /// Entry point for opening the window. It stores the passed book items and loads them in
        /// block or simple mode, with RefreshLineQty held off for the whole load.
        /// </summary>
        internal void LaunchWinBlockPlace(List<LineBookItem> lineItems, bool isBlockPlace)
        {
            _processingDistribution = true;
            _lineItemsFromWin.Clear();
            // Filled before loading because AddLineToPlaceOrder tests each book line against this
            // list.
            _lineItemsFromWin.AddRange(lineItems);
            if (isBlockPlace) LoadBlockItems(lineItems);
            else LoadSimpleItems(lineItems);
            _processingDistribution = false;
        }
        /// <summary>
        /// Loads the window for plain orders. It settles the exchange and the duration pickers,
        /// trims the order types, pulls each distinct book line and its sub-lines into rows, and
        /// then fixes the distribution mode.
        /// </summary>
        internal void LoadSimpleItems(List<LineBookItem> lineItems)
        {
            if (lineItems == null || lineItems.Count == 0) return;
            List<string> lineKeys = new List<string>();
            string basketId = string.Empty;
            foreach (LineBookItem item in lineItems)
            {
                // basketId ends as the shared basket id only when every line belongs to one basket
                // and none has independent basket logic. A second basket, or any independent line,
                // turns it into bool.FalseString, and it stays that way for the rest of the loop.
                if (string.IsNullOrEmpty(basketId))
                    basketId = item.BasketOrdId;
                else if (!basketId.Equals(bool.FalseString) && !basketId.Equals(item.BasketOrdId))
                    basketId = bool.FalseString;
                if (item.BasketLogic == PlcConstants.BSK_LOGIC_INDEPENDENT)
                    basketId = bool.FalseString;
                // Keys remove duplicates, so each book line is loaded once together with its
                // sub-lines, however many of its items were passed in.
                string lineKey = item.BasketOrdId + "|" + item.LineOrdId;
                if (!lineKeys.Contains(lineKey)) lineKeys.Add(lineKey);
            }
            // The first line's scrip stands for the whole window. Without one, the window shows an
            // error and closes before anything else is set.
            CurrentScrip = lineItems[0].ScripInfo;
            if (CurrentScrip == null)
            {
                UFT_Helper.ShowMessageBox(_windowRef, "Order Check Failed", "Line has No Scrip Info", NorenConstants.IconType.Error);
                _windowRef.Close();
                return;
            }
            // onlyBse and onlyNse stay true only if every passed line is on that segment.
            bool anyExch = false, onlyBse = true, onlyNse = true;
            bool isNseOrBse = CurrentScrip.Exchange == "NSE" || CurrentScrip.Exchange == "BSE";
            foreach (LineBookItem item in lineItems)
            {
                if (item.ExchSeg == PlcConstants.ANY_EXCHANGE) anyExch = true;
                if (item.ExchSeg != "BSE") onlyBse = false;
                if (item.ExchSeg != "NSE") onlyNse = false;
            }
            bAnyExch = anyExch;
            // The BSE duration picker shows for any-exchange lines, or for an NSE or BSE scrip
            // whose lines are not all on one of those segments; in that case the main exchange is
            // forced to NSE. Example: one NSE line and one BSE line on an NSE scrip show both
            // pickers, with Exchange set to NSE.
            bShowBseDur = anyExch || (isNseOrBse && !onlyBse && !onlyNse) ? true : false;
            Exchange = bShowBseDur ? "NSE" : CurrentScrip.Exchange;
            // The AMO toggle is visible only when DataValidator.IsAmoAllowed accepts the scrip.
            _windowRef._tglBtnAmoLftClk.Visibility = DataValidator.IsAmoAllowed(CurrentScrip) ? Visibility.Visible : Visibility.Collapsed;
            // Rebuilt after the Exchange setter has already filled it. SL and SLMKT are never
            // offered in plain mode. SPL is offered, alone and preselected, only when the scrip's
            // OptionType equals OrdTypeSPL; otherwise it is removed.
            OrderTypes = new ObservableCollection<string>(NorenStores.userData.GetOrderTypes(UFTConstants.OrderMode.Regular, Exchange, string.Empty));
            OrderTypes.Remove(PlcConstants.OrdTypeSL);
            OrderTypes.Remove(PlcConstants.OrdTypeSLMKT);
            if (CurrentScrip.OptionType != PlcConstants.OrdTypeSPL)
                OrderTypes.Remove(PlcConstants.OrdTypeSPL);
            else
            {
                OrderTypes.Clear();
                OrderTypes.Add(PlcConstants.OrdTypeSPL);
                SelectedOrderType = PlcConstants.OrdTypeSPL;
            }
            _windowRef._plugScrip.SetScripInfo(CurrentScrip.ScripInfo);
            // Rows are added through AddLineToPlaceOrder with its second argument false, which is
            // the branch that accepts algo lines.
            LoadLinesToPlace(true, lineKeys);

            bool isPro = NorenStores.settingsStore.GetValue(UFTConstants.PLCOrdPro, true);
            // The double assignment makes the setter run at least once, whatever the current
            // value. That clears both quantity boxes and leaves the saved choice in place.
            // Example: with the flag already equal to isPro, the first line flips it and the
            // second flips it back.
            bProDistribution = !bProDistribution;
            bProDistribution = isPro;
            bNrmlDistribution = !bProDistribution;
            bShowBseDiscQtyCol = bAnyExch;
            // Lines from several baskets, or with independent logic, force normal distribution and
            // reset nsePerc to PlcConstants.MRKT_PROT_DFLT. A single shared basket forces
            // proportional distribution with the whole split on NSE. Both override the saved
            // setting just applied, and because rows are now loaded, a forced change is written
            // back to settings.
            if (basketId == bool.FalseString)
            {
                bNrmlDistribution = true;
                bProDistribution = false;
                nsePerc = PlcConstants.MRKT_PROT_DFLT;
                return;
            }
            bNrmlDistribution = false;
            bProDistribution = true;
            nsePerc = "100";
        }
        /// <summary>
        /// Clears both boxes first, which zeroes any old rows, then empties the row list and the
        /// grouping map before rebuilding rows from the book store by key.
        /// </summary>
        private void LoadLinesToPlace(bool isSimple, List<string> lineKeys)
        {
            txtQtyAbs = "0";
            txtQtyPerc = "0";
            srcLineToPlaceOrd.Clear();
            undDSubLines.Clear();
            if (lineKeys == null || lineKeys.Count == 0) return;
            foreach (string lineKey in lineKeys)
            {
                // Keys are built as "BasketOrdId|LineOrdId", so the split always yields both ids.
                // The parent line is added first, then each of its sub-lines as the book keeps
                // them under the line.
                string[] ids = lineKey.Split('|', StringSplitOptions.None);
                // Lines are re-read from the book store rather than taken from the passed items. A
                // key with no book line yields null, which AddLineToPlaceOrder ignores.
                LineBookItem lineItem = NorenStores.bluStore.GetBluBkLine(ids[0], ids[1], string.Empty);
                AddLineToPlaceOrder(lineItem, false);
                if (lineItem?.SubLineData != null)
                {
                    foreach (LineBookItem subLine in lineItem.SubLineData)
                        AddLineToPlaceOrder(subLine, false);
                }
            }
        }
        /// <summary>
        /// Checks one leg's quantity and price against the minimum order value. On failure it
        /// writes "exchange : message" into the row's strErr and returns false.
        /// </summary>
        private bool PriceChangeInternalMethod(string qtyToChange, string priceToChange, string exchange, mulPlaceLineItem item)
        {
            string message = DataValidator.CheckMinOrderValue(qtyToChange, priceToChange, false, false, null, null);
            if (!string.IsNullOrEmpty(message))
            {
                item.strErr = exchange + " : " + message;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Builds plain-mode orders and either previews or sends them. After both validations pass,
        /// each eligible checked row becomes a PlaceOrderParams (plain rows) or an
        /// AlgoExecutorStatus (algo rows), split into NSE and BSE legs for any-exchange rows.
        /// Returns null when validation fails.
        /// </summary>
        private List<SlicePreviewItem> ProcessLineOrd(bool isPreview)
        {
            List<SlicePreviewItem> lstData = new List<SlicePreviewItem>();
            if (!ValidateLines()) return null;
            // The confirmation prompts inside this validation run only for the real submit, not
            // for previews.
            if (!ValidationAppBlkOrSimpOrd(!isPreview)) return null;

            double prot = 0;
            foreach (var item in srcLineToPlaceOrd)
            {
                // Skips unchecked rows, rows with error text, algo rows whenever AMO or pre-AMO is
                // chosen, and rows whose quantity is not positive.
                if (item.bChecked == false) continue;
                if (!string.IsNullOrWhiteSpace(item.strErr)) continue;
                if ((IsPreAMO || IsAMO) && !string.IsNullOrWhiteSpace(item.lineItem.AlgoName)) continue;
                ScripData scrip = item.lineItem.ScripInfo.ScripInfo;
                bool bIsBuy = item.lineItem.TransType == "BUY" ? true : false;

                long qty = GeneralConvertor.GetLongValue(item.qtyToPlc);
                long disQty = GeneralConvertor.GetLongValue(item.discQty);
                long disBse = GeneralConvertor.GetLongValue(item.bseDiscQty);
                double trP = GeneralConvertor.GetDoubleValue(item.trigPrice);
                string orderType = item.strSelOrdType;

                if (qty <= 0) continue;

                MarketWatchItem mktWatch = item.lineItem.ScripInfo;
                try
                {
                    OmsProtos.PlaceOrderParams po;
                    OmsProtos.AlgoExecutorStatus exec;
                    if (string.IsNullOrWhiteSpace(item.lineItem.AlgoName))
                    {
                        po = new OmsProtos.PlaceOrderParams();
                        po.AcctId = item.lineItem.AccId;
                        po.DiscQty = GeneralConvertor.GetActualQty(disQty, scrip);
                        po.QtyToFill = GeneralConvertor.GetActualQty(qty, scrip);
                        // Prices stay as strings on the row and are converted to paisa with the
                        // row's scrip here. Quantities go through GetActualQty with the same
                        // scrip.
                        po.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(item.ordPrice, scrip);
                        po.PriceType = orderType;
                        po.Product = "C";
                        po.ExchSeg = mktWatch.Exchange;
                        po.TradingSymbol = mktWatch.Trading_Symbol;
                        po.CustFirm = PlcConstants.CUST_CODE;
                        po.OrdRemarks = _windowRef.txtOrdRemarks.Text;
                        po.OrdDuration = SelectedOrderDur;
                        // When the second picker is shown, BSE-segment rows take the BSE duration
                        // instead of the main one.
                        if (bShowBseDur)
                            if (po.ExchSeg == "BSE")
                                po.OrdDuration = SelectedBseOrderDur;

                        // ulong.Parse throws on a non-numeric id; the catch at the end of the loop
                        // logs it and moves on to the next row. A sub-line id is set only when it
                        // parses above zero.
                        po.BasketOrderId = ulong.Parse(item.lineItem.BasketOrdId);
                        po.LineOrderId = ulong.Parse(item.lineItem.LineOrdId);
                        if (GeneralConvertor.GetULongValue(item.lineItem.SubLineOrdId) > 0)
                            po.SubLineOrderId = ulong.Parse(item.lineItem.SubLineOrdId);

                        po.UserId = NorenStores.userData.LoggedInUser;
                        po.OrdSrc = PlcConstants.MOBILE_ORD_SRC;
                        // On PlcConstants.EXCHANGE_FOR_TRANS_TYPE the library converter maps the
                        // book's text. Elsewhere "BUY" maps to TRANS_TYPE_BUY and any other text
                        // to TRANS_TYPE_SELL.
                        if (mktWatch.Exchange == PlcConstants.EXCHANGE_FOR_TRANS_TYPE)
                            po.TransType = MilaBex.UFT_Convertor.GetLibTransType(item.lineItem.TransType);
                        else po.TransType = bIsBuy == true ? PlcConstants.TRANS_TYPE_BUY : PlcConstants.TRANS_TYPE_SELL;

                        // For lines whose CustFirm equals CUST_CODE, the participant id comes from
                        // the row's selectedPcode through two fixed mappings, or else from a
                        // dealer lookup by exchange and account, and it is reset when that lookup
                        // returns nothing. Other lines are sent as CUST_DT_CODE with no
                        // participant id.
                        if (item.lineItem.CustFirm == PlcConstants.CUST_CODE)
                        {
                            po.AcctId = item.lineItem.AccId;
                            po.CustFirm = PlcConstants.CUST_CODE;
                            if (item.selectedPcode == PlcConstants.CUST_OWN_CODE) po.ParticId = PlcConstants.CUST_OWN_CODE;
                            else if (item.selectedPcode == PlcConstants.CUST_WIDE_CODE) po.ParticId = PlcConstants.CUST_WIDE_CODE_PRO;
                            else
                            {
                                po.ParticId = NorenStores.entityStore.GetDealer(mktWatch.Exchange, po.AcctId);
                                if (string.IsNullOrEmpty(po.ParticId)) po.ResetParticId();
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(item.lineItem.AccId)) po.AcctId = item.lineItem.AccId;
                            po.CustFirm = PlcConstants.CUST_DT_CODE;
                        }
                        // SL keeps the row price and adds a trigger price. SLMKT zeroes the price
                        // and sends only the trigger.
                        if (orderType == PlcConstants.OrdTypeSL)
                            po.TriggerPrice = PriceConvertor.ConvertRupeesToPaisa(item.trigPrice, scrip);
                        else if (orderType == PlcConstants.OrdTypeSLMKT)
                        {
                            po.PriceToFill = 0;
                            po.TriggerPrice = PriceConvertor.ConvertRupeesToPaisa(item.trigPrice, scrip);
                        }
                        // The protection percent is read once per row and reused for both
                        // any-exchange legs below.
                        prot = MilaBex.UFT_Convertor.GetDoubleValue(mktProtPerc);
                        // Single-venue MKT and SLMKT orders get market protection applied to po by
                        // ref. Any-exchange rows skip this step and get protection per leg
                        // instead.
                        if (item.bIsAnyExch == false && prot > 0)
                        {
                            if (orderType == PlcConstants.OrdTypeSLMKT || orderType == PlcConstants.OrdTypeMKT)
                            {
                                double calPrc = DataValidator.ApplyMarketProtection(ref po, mktWatch, prot);
                                string tempStr = calPrc.ToString();
                            }
                        }
                        // Runs after protection, so it sees whatever price and type protection
                        // wrote.
                        DataValidator.AdjustPriceType(ref po, mktWatch);
                        // The AMO flag first follows the left toggle. When IsAMO is set, it is
                        // taken from the other toggle instead, and MinRedemFlag is set along with
                        // it.
                        po.Amo = _windowRef._tglBtnAmoLftClk.IsChecked.GetValueOrDefault() ? true : false;
                        if (IsAMO)
                        {
                            po.Amo = _windowRef._tglBtnAmoRhTbnClk.IsChecked.GetValueOrDefault() ? true : false;
                            if (po.Amo) po.MinRedemFlag = true;
                        }
                        // An any-exchange row sends up to two orders from the same po object, NSE
                        // leg first. Fields the BSE leg does not overwrite carry over from the NSE
                        // leg.
                        if (item.bIsAnyExch == true)
                        {
                            long nse = GeneralConvertor.GetLongValue(item.NSEQty);
                            long bse = GeneralConvertor.GetLongValue(item.BSEQty);
                            MarketWatchItem nseMWItem = item.nseScripInfo;
                            MarketWatchItem bseMWItem = item.bseScripInfo;
                            // Only the own and wide participant codes survive on split legs; a
                            // dealer id looked up above is cleared.
                            if (po.ParticId != PlcConstants.CUST_OWN_CODE && po.ParticId != PlcConstants.CUST_WIDE_CODE_PRO) po.ResetParticId();
                            // A leg is sent only when its quantity is positive and its scrip
                            // exists, so a row may send one leg, both or none.
                            if (nse > 0 && nseMWItem != null)
                            {
                                po.ExchSeg = nseMWItem.Exchange;
                                po.TradingSymbol = nseMWItem.ScripInfo.TradingSymbol;
                                po.OrdDuration = SelectedOrderDur;
                                // NSE quantity is converted with the line's own scrip, whereas the
                                // BSE leg below uses the BSE scrip.
                                po.QtyToFill = GeneralConvertor.GetActualQty(nse, scrip);
                                if (prot > 0)
                                {
                                    if (orderType == PlcConstants.OrdTypeSLMKT
                                        || orderType == PlcConstants.OrdTypeMKT)
                                    {
                                        double calPrc = DataValidator.ApplyMarketProtection(ref po, nseMWItem, prot);
                                        string tempStr = calPrc.ToString();
                                    }
                                }
                                ProcessOrdEntryInternalHandler(isPreview, item, lstData, po, nseMWItem);
                            }
                            if (bse > 0 && bseMWItem != null)
                            {
                                po.ExchSeg = bseMWItem.Exchange;
                                po.TradingSymbol = bseMWItem.ScripInfo.TradingSymbol;
                                po.OrdDuration = item.BseSelectedDuration;
                                po.QtyToFill = GeneralConvertor.GetActualQty(bse, bseMWItem.ScripInfo);
                                po.DiscQty = GeneralConvertor.GetActualQty(disBse, bseMWItem.ScripInfo);
                                // The BSE leg uses its own price and its own disclosed quantity,
                                // not the NSE values.
                                po.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(item.bsePrice, bseMWItem.ScripInfo);
                                if (prot > 0)
                                {
                                    if (orderType == PlcConstants.OrdTypeSLMKT
                                        || orderType == PlcConstants.OrdTypeMKT)
                                    {
                                        // The NSE leg's protection call takes po by ref and may
                                        // have rewritten its price and type. Price and type are
                                        // therefore reset, to zero and the row's own order
                                        // type, before the BSE price is protected.
                                        po.PriceToFill = 0;
                                        po.PriceType = orderType;
                                        double calPrc = DataValidator.ApplyMarketProtection(ref po, bseMWItem, prot);
                                        string tempStr = calPrc.ToString();
                                    }
                                }
                                ProcessOrdEntryInternalHandler(isPreview, item, lstData, po, bseMWItem);
                            }
                        }
                        else
                        {
                            ProcessOrdEntryInternalHandler(isPreview, item, lstData, po, mktWatch);
                        }
                    }
                    else
                    {
                        // Algo rows are not sent as new orders. They go out as an executor status
                        // message that names their basket, their line and, when present, their
                        // sub-line.
                        exec = new OmsProtos.AlgoExecutorStatus();
                        exec.BasketOrderIds = new ulong[1];
                        exec.LineOrderIds = new ulong[1];
                        exec.BasketOrderIds[0] = MilaBex.UFT_Convertor.GetULongValue(item.lineItem.BasketOrdId);
                        exec.LineOrderIds[0] = MilaBex.UFT_Convertor.GetULongValue(item.lineItem.LineOrdId);
                        if (!string.IsNullOrEmpty(item.lineItem.SubLineOrdId) && item.lineItem.SubLineOrdId != "0")
                        {
                            exec.SubLineOrderIds = new ulong[1];
                            exec.SubLineOrderIds[0] = MilaBex.UFT_Convertor.GetULongValue(item.lineItem.SubLineOrdId);
                        }
                        exec.ExchSeg = mktWatch.Exchange;
                        // On an algo row, MKT is sent as LMT at the protected price whenever that
                        // price converts to a non-zero value; otherwise it stays MKT with a zero
                        // price.
                        if (orderType == PlcConstants.OrdTypeMKT)
                        {
                            double price = DataValidator.GetProtectedPrice(mktWatch, GeneralConvertor.GetDoubleValue(mktProtPerc), bIsBuy, false);
                            exec.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(price, scrip);
                            if (exec.PriceToFill != 0)
                                exec.PriceType = PlcConstants.OrdTypeLMT;
                            else exec.PriceType = orderType;
                        }
                        else
                        {
                            exec.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(item.ordPrice, scrip);
                            exec.PriceType = orderType;
                        }
                        exec.OrdDuration = SelectedOrderDur;
                        if (bShowBseDur)
                            if (exec.ExchSeg == "BSE")
                                exec.OrdDuration = SelectedBseOrderDur;

                        exec.QtyToFill = GeneralConvertor.GetActualQty(qty, scrip);
                        exec.MsgFlag = 1;
                        exec.SrcUserId = NorenStores.userData.LoggedInUser;
                        DataValidator.SetTimeStamp(exec);
                        if (item.bIsAnyExch == true)
                        {
                            long nse = GeneralConvertor.GetLongValue(item.NSEQty);
                            long bse = GeneralConvertor.GetLongValue(item.BSEQty);
                            // A fixed execution venue folds both shares into that venue. Example:
                            // NSEQty 60 and BSEQty 40 with venue BSE send a single BSE leg of 100.
                            if (item.lineItem.ExeVenue == "NSE")
                            {
                                nse = nse + bse;
                                bse = 0;
                            }
                            else if (item.lineItem.ExeVenue == "BSE")
                            {
                                bse = nse + bse;
                                nse = 0;
                            }
                            MarketWatchItem nseMWItem = item.nseScripInfo;
                            MarketWatchItem bseMWItem = item.bseScripInfo;
                            if (nse > 0 && nseMWItem != null)
                            {
                                // These legs set ExchSeg to the literal "NSE" or "BSE", whereas
                                // the plain branch uses the scrip's exchange.
                                exec.ExchSeg = "NSE";
                                exec.OrdDuration = SelectedOrderDur;
                                exec.QtyToFill = GeneralConvertor.GetActualQty(nse, nseMWItem.ScripInfo);
                                if (orderType == PlcConstants.OrdTypeMKT)
                                {
                                    double price = DataValidator.GetProtectedPrice(nseMWItem, GeneralConvertor.GetDoubleValue(mktProtPerc), bIsBuy, false);
                                    exec.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(price, nseMWItem.ScripInfo);
                                    if (exec.PriceToFill != 0)
                                        exec.PriceType = PlcConstants.OrdTypeLMT;
                                    else exec.PriceType = orderType;
                                }
                                else
                                {
                                    exec.PriceType = orderType;
                                    exec.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(item.ordPrice, nseMWItem.ScripInfo);
                                }
                                ProcessOrdEntryInternalHandler(isPreview, item, lstData, exec, nseMWItem);

                            }
                            if (bse > 0 && bseMWItem != null)
                            {
                                exec.ExchSeg = "BSE";
                                exec.OrdDuration = item.BseSelectedDuration;
                                exec.QtyToFill = GeneralConvertor.GetActualQty(bse, bseMWItem.ScripInfo);
                                if (orderType == PlcConstants.OrdTypeMKT)
                                {
                                    double price = DataValidator.GetProtectedPrice(bseMWItem, GeneralConvertor.GetDoubleValue(mktProtPerc), bIsBuy, false);
                                    exec.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(price, bseMWItem.ScripInfo);
                                    if (exec.PriceToFill != 0)
                                        exec.PriceType = PlcConstants.OrdTypeLMT;
                                    else exec.PriceType = orderType;
                                }
                                else
                                {
                                    exec.PriceType = orderType;
                                    exec.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(item.bsePrice, bseMWItem.ScripInfo);
                                }
                                ProcessOrdEntryInternalHandler(isPreview, item, lstData, exec, bseMWItem);
                            }
                        }
                        else
                        {
                            ProcessOrdEntryInternalHandler(isPreview, item, lstData, exec, mktWatch);
                        }
                    }
                }
                catch (Exception ex) { UFT_Helper.LogException(ex); }
            }
            // On submit the window closes once the loop finishes, including when some rows failed
            // and were only logged.
            if (!isPreview) _windowRef.Close();
            return lstData;
        }
        /// <summary>
        /// Algo path. A preview adds one SlicePreviewItem holding the executor message, and a
        /// submit sends it through BluPlaceAlgoDiscrOrder. No slicing check is made.
        /// </summary>
        private void ProcessOrdEntryInternalHandler(bool isPreview, mulPlaceLineItem item, List<SlicePreviewItem> lstData, OmsProtos.AlgoExecutorStatus exec, MarketWatchItem curScrip)
        {
            if (curScrip == null) return;
            if (isPreview) lstData.Add(new SlicePreviewItem(item, curScrip, null, exec, string.Empty));
            else NorenBluApi.BluOrdBroker.BluPlaceAlgoDiscrOrder(exec);
        }
        /// <summary>
        /// Plain path. Outside block mode, an order over the slice limit is split through
        /// OrdSlicer; block orders are never sliced.
        /// </summary>
        private void ProcessOrdEntryInternalHandler(bool isPreview, mulPlaceLineItem item, List<SlicePreviewItem> lstData, PlaceOrderParams po, MarketWatchItem curScrip)
        {
            if (curScrip == null) return;
            if (!bIsBlockPlace)
            {
                (bool isOversilced, bool isNse, long sliceCount) = OrdSlicer.CheckSlicing(ref po, curScrip);
                // In a preview, an over-limit order shows one entry per slice, each with remarks
                // "remarks|RefNo", or just RefNo when the remarks are empty. On submit the whole
                // order goes to PlaceSlicedOrder with the count CheckSlicing returned.
                if (isOversilced)
                {
                    if (isPreview)
                    {
                        List<SliceInfo> lstSlices = OrdSlicer.GetSlices(curScrip, ref po);
                        if (lstSlices == null) return;
                        string strRem = po.OrdRemarks;
                        if (!string.IsNullOrEmpty(strRem))
                        {
                            strRem += "|";
                        }
                        foreach (var item2 in lstSlices)
                        {
                            po.QtyToFill = item2.QuantityLimit;
                            string temp = string.Format(strRem + item2.RefNo, Array.Empty<object>());
                            lstData.Add(new SlicePreviewItem(item, curScrip, po, null, temp));
                        }
                    }
                    else OrdSlicer.PlaceSlicedOrder(ref po, curScrip, isNse, sliceCount, true);
                    return;
                }
            }
            // An order within limits appears once in the preview, or is sent on submit through
            // PlaceNewOrder.
            if (isPreview) lstData.Add(new SlicePreviewItem(item, curScrip, po, null, po.OrdRemarks));
            else NorenStores.norenBroker.PlaceNewOrder(po, 12, string.Empty, curScrip.ScripInfo.InstrumentName);
        }
        /// <summary>
        /// Loads the window for block deals. All lines share one scrip, LMT is the only order type,
        /// EOS durations are removed and the disclosed-quantity columns are hidden and read-only.
        /// Rows are added one per passed item, not by book key, so sub-lines are not pulled in.
        /// </summary>
        internal void LoadBlockItems(List<LineBookItem> lineItems)
        {
            if (lineItems == null || lineItems.Count == 0) return;
            bIsBlockPlace = true;

            MarketWatchItem lineScrip = lineItems[0].ScripInfo;
            if (lineScrip == null)
            {
                UFT_Helper.ShowMessageBox(_windowRef, "Order Check Failed", "Line has No Scrip Info", NorenConstants.IconType.Error);
                _windowRef.Close();
                return;
            }
            // An NSE scrip that is not OPTSTK is replaced by the OPTSTK derivative found for its
            // symbol. If none is found, the window shows an error and closes.
            if (lineScrip.Exchange == "NSE" && lineScrip.ScripInfo.InstrumentName != "OPTSTK")
            {
                lineScrip = ScripsStore.GetDerivative(lineScrip.Exchange, "OPTSTK", lineScrip.ScripInfo.SymbolName, null, null, null, false);
            }
            if (lineScrip == null)
            {
                UFT_Helper.ShowMessageBox(_windowRef, "Order Check Failed", "Line has No Scrip Info. Please Check Scrip File.", NorenConstants.IconType.Error);
                _windowRef.Close();
                return;
            }
            bool anyExch = false, onlyBse = true, onlyNse = true;
            bool isNseOrBse = lineScrip.Exchange == "NSE" || lineScrip.Exchange == "BSE";
            foreach (LineBookItem item in lineItems)
            {
                if (item.ExchSeg == PlcConstants.ANY_EXCHANGE) anyExch = true;
                if (item.ExchSeg != "BSE") onlyBse = false;
                if (item.ExchSeg != "NSE") onlyNse = false;
            }
            bAnyExch = anyExch;
            // Uses the same picker rule as simple loading: any-exchange lines, or NSE/BSE lines of
            // mixed segments, show the BSE picker and force the main exchange to NSE.
            bShowBseDur = anyExch || (isNseOrBse && !onlyBse && !onlyNse) ? true : false;
            Exchange = bShowBseDur ? "NSE" : lineScrip.Exchange;
            if (OrderTypes == null) OrderTypes = new ObservableCollection<string>();
            OrderTypes.Clear();
            OrderTypes.Add(PlcConstants.OrdTypeLMT);
            SelectedOrderType = PlcConstants.OrdTypeLMT;
            _windowRef._plugScrip.SetScripInfo(lineScrip.ScripInfo);
            // Removes EOS from both duration lists that the Exchange setter loaded just above.
            OrderDur?.Remove("EOS");
            OrderDurBse?.Remove("EOS");

            bShowAlgoNameCol = false;
            bShowDiscQtyCol = false;
            bShowBseDiscQtyCol = false;
            bReadOnlyDiscQtyCol = true;
            // Both boxes are cleared before the rows, so their zeroing runs over the old rows.
            // nsePerc is then reset to PlcConstants.MRKT_PROT_DFLT while the list is empty, so the
            // redistribution it may start finds no rows.
            txtQtyAbs = "0";
            txtQtyPerc = "0";
            srcLineToPlaceOrd.Clear();
            undDSubLines.Clear();
            nsePerc = PlcConstants.MRKT_PROT_DFLT;

            foreach (var item in lineItems)
            {
                // Each passed item goes through AddLineToPlaceOrder with true. That branch accepts
                // only lines with no sub-line status and no algo name.
                AddLineToPlaceOrder(item, true);
            }
        }
        /// <summary>
        /// Block-deal counterpart of ProcessLineOrd. Every order is LMT with BlockDeal set, uses
        /// the row's undScripInfo and trdSymbol, and carries no market protection or disclosed
        /// quantity. Rows with an algo name produce no order here.
        /// </summary>
        private List<SlicePreviewItem> ProcessBlockOrd(bool isPreview)
        {
            List<SlicePreviewItem> lstDataRet = new List<SlicePreviewItem>();
            if (!ValidateLines()) return null;
            if (!ValidationAppBlkOrSimpOrd(!isPreview)) return null;
            OmsProtos.PlaceOrderParams po;
            foreach (var item in srcLineToPlaceOrd)
            {
                if (item.bChecked == false) continue;
                if (!string.IsNullOrWhiteSpace(item.strErr)) continue;
                if ((IsPreAMO || IsAMO) && !string.IsNullOrWhiteSpace(item.lineItem.AlgoName)) continue;
                ScripData scrip = item.lineItem.ScripInfo.ScripInfo;
                bool bIsBuy = item.lineItem.TransType == "BUY" ? true : false;
                long qty = GeneralConvertor.GetLongValue(item.qtyToPlc);
                if (qty <= 0) continue;

                try
                {
                    if (string.IsNullOrWhiteSpace(item.lineItem.AlgoName))
                    {
                        po = new OmsProtos.PlaceOrderParams();
                        po.AcctId = item.lineItem.AccId;
                        po.QtyToFill = GeneralConvertor.GetActualQty(qty, scrip);
                        po.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(item.ordPrice, scrip);
                        po.PriceType = PlcConstants.OrdTypeLMT;
                        po.Product = "C";
                        po.ExchSeg = item.undScripInfo.Exchange;
                        po.TradingSymbol = item.trdSymbol;
                        po.CustFirm = PlcConstants.CUST_CODE;
                        po.UserId = NorenStores.userData.LoggedInUser;
                        po.OrdSrc = PlcConstants.MOBILE_ORD_SRC;
                        po.OrdRemarks = _windowRef.txtOrdRemarks.Text;
                        po.TransType = bIsBuy == true ? PlcConstants.TRANS_TYPE_BUY : PlcConstants.TRANS_TYPE_SELL;
                        po.BlockDeal = true;
                        po.OrdDuration = SelectedOrderDur;
                        if (bShowBseDur)
                            if (po.ExchSeg == "BSE")
                                po.OrdDuration = SelectedBseOrderDur;
                        po.BasketOrderId = ulong.Parse(item.lineItem.BasketOrdId);
                        po.LineOrderId = ulong.Parse(item.lineItem.LineOrdId);
                        if (GeneralConvertor.GetULongValue(item.lineItem.SubLineOrdId) > 0)
                            po.SubLineOrderId = ulong.Parse(item.lineItem.SubLineOrdId);
                        if (item.lineItem.CustFirm == PlcConstants.CUST_CODE)
                        {
                            po.AcctId = item.lineItem.AccId;
                            po.CustFirm = PlcConstants.CUST_CODE;
                            if (item.selectedPcode == PlcConstants.CUST_OWN_CODE) po.ParticId = PlcConstants.CUST_OWN_CODE;
                            else if (item.selectedPcode == PlcConstants.CUST_WIDE_CODE) po.ParticId = PlcConstants.CUST_WIDE_CODE_PRO;
                            else
                            {
                                po.ParticId = NorenStores.entityStore.GetDealer(item.undScripInfo.Exchange, po.AcctId);
                                if (string.IsNullOrEmpty(po.ParticId)) po.ResetParticId();
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(item.lineItem.AccId))
                                po.AcctId = item.lineItem.AccId;
                            po.CustFirm = PlcConstants.CUST_DT_CODE;
                        }
                        // The price type is adjusted against the row's own scrip before the legs
                        // are split.
                        DataValidator.AdjustPriceType(ref po, item.undScripInfo);
                        if (item.bIsAnyExch == true)
                        {
                            long nse = GeneralConvertor.GetLongValue(item.NSEQty);
                            long bse = GeneralConvertor.GetLongValue(item.BSEQty);
                            MarketWatchItem nseMWItem = item.nseScripInfo;
                            MarketWatchItem bseMWItem = item.bseScripInfo;
                            // As in plain mode, only the own and wide participant codes survive on
                            // split legs.
                            if (po.ParticId != PlcConstants.CUST_OWN_CODE && po.ParticId != PlcConstants.CUST_WIDE_CODE_PRO) po.ResetParticId();
                            if (nse > 0 && nseMWItem != null)
                            {
                                po.ExchSeg = nseMWItem.Exchange;
                                po.OrdDuration = SelectedOrderDur;
                                po.TradingSymbol = nseMWItem.ScripInfo.TradingSymbol;
                                // The NSE leg's quantity is converted with the line scrip. The BSE
                                // leg also switches to bsePrice, converted with the BSE scrip.
                                po.QtyToFill = GeneralConvertor.GetActualQty(nse, scrip);
                                ProcessOrdEntryInternalHandler(isPreview, item, lstDataRet, po, nseMWItem);

                            }
                            if (bse > 0 && bseMWItem != null)
                            {
                                po.ExchSeg = bseMWItem.Exchange;
                                po.TradingSymbol = bseMWItem.ScripInfo.TradingSymbol;
                                po.OrdDuration = item.BseSelectedDuration;
                                po.QtyToFill = GeneralConvertor.GetActualQty(bse, bseMWItem.ScripInfo);
                                po.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(item.bsePrice, bseMWItem.ScripInfo);
                                ProcessOrdEntryInternalHandler(isPreview, item, lstDataRet, po, bseMWItem);

                            }
                        }
                        else
                        {
                            ProcessOrdEntryInternalHandler(isPreview, item, lstDataRet, po, item.undScripInfo);
                        }
                    }
                }
                catch (Exception ex) { UFT_Helper.LogException(ex); }
            }
            if (!isPreview) _windowRef.Close();
            return lstDataRet;
        }
        /// <summary>
        /// Block mode only. Each checked row's strErr is cleared and then refilled with any minimum
        /// order value failure, checked per leg for any-exchange rows. A failing NSE leg skips the
        /// BSE check for that row.
        /// </summary>
        private void cmdProtectionPriceChangeHandler()
        {
            if (!bIsBlockPlace) return;
            foreach (var item in srcLineToPlaceOrd)
            {
                if (!item.bChecked) continue;
                item.strErr = string.Empty;
                if (item.bIsAnyExch == false)
                    PriceChangeInternalMethod(item.qtyToPlc, item.ordPrice, item.undScripInfo.Exchange, item);
                else
                {
                    long nse = GeneralConvertor.GetLongValue(item.NSEQty);
                    long bse = GeneralConvertor.GetLongValue(item.BSEQty);
                    MarketWatchItem nseMWItem = item.nseScripInfo;
                    MarketWatchItem bseMWItem = item.bseScripInfo;
                    if (nse > 0 && nseMWItem != null)
                    {
                        if (!PriceChangeInternalMethod(nse.ToString(), item.ordPrice, "NSE", item)) continue;
                    }
                    if (bse > 0 && bseMWItem != null)
                    {
                        if (!PriceChangeInternalMethod(bse.ToString(), item.bsePrice, "BSE", item)) continue;
                    }
                }
            }
        }
        /// <summary>
        /// Turns one book line into a row when it qualifies. The sub-line status must be empty,
        /// NEW, ERROR or OPEN, and DataValidator.CanAllocateLine must accept the line; a refusal
        /// sets _isSelEI.
        /// </summary>
        private void AddLineToPlaceOrder(LineBookItem item, bool isSimpleItem)
        {
            if (item == null) return;
            if (!string.IsNullOrWhiteSpace(item.SubLineStatus) && item.SubLineStatus != NorenConstants.GetDescription(NorenConstants.OrderStatus.NEW)
                && item.SubLineStatus != NorenConstants.GetDescription(NorenConstants.OrderStatus.ERROR)
                && item.SubLineStatus != NorenConstants.GetDescription(NorenConstants.OrderStatus.OPEN)) return;

            if (!DataValidator.CanAllocateLine(item, false, true, false, false, false))
            {
                _isSelEI = true;
                return;
            }
            MarketWatchItem curScrip = item.ScripInfo;
            // LoadBlockItems uses the true branch. It takes only lines with no sub-line status and
            // no algo name, and swaps an NSE non-OPTSTK scrip for its OPTSTK derivative; a missing
            // scrip sets _isSelEI and logs the basket and line ids.
            if (isSimpleItem)
            {
                if (!string.IsNullOrWhiteSpace(item.SubLineStatus)) return;
                if (!string.IsNullOrWhiteSpace(item.AlgoName)) return;
                if (curScrip != null && curScrip.Exchange == "NSE" && curScrip.ScripInfo.InstrumentName != "OPTSTK")
                {
                    curScrip = ScripsStore.GetDerivative(curScrip.Exchange, "OPTSTK", curScrip.ScripInfo.SymbolName, null, null, null, false);
                }
                if (curScrip == null)
                {
                    _isSelEI = true;
                    UFT_Helper.ShowLogMessage("BasketID" + item.BasketOrdId + " LineID:" + item.LineOrdId, string.Empty, NorenConstants.LogMsgType.Info);
                    return;
                }
                // Records whether this book item was among the items the window was opened with.
                bool _isUll = _lineItemsFromWin.Contains(item);
                srcLineToPlaceOrd.Add(new mulPlaceLineItem(item, curScrip, true, _isUll));
            }
            else
            {
                // LoadLinesToPlace uses the false branch. It silently drops algo lines with
                // nothing left unplaced and lines with no scrip.
                if (!string.IsNullOrWhiteSpace(item.AlgoName) && item.UnPlacedQty < 1) return;
                if (curScrip == null) return;
                bool _isUll = _lineItemsFromWin.Contains(item);
                srcLineToPlaceOrd.Add(new mulPlaceLineItem(item, curScrip, false, _isUll));
            }
        }

        /// <summary>
        /// Window-level checks made before any order is built. Each failure shows a message, may
        /// move focus, and returns false.
        /// </summary>
        private bool ValidateLines()
        {
            if (srcLineToPlaceOrd.Count == 0)
            {
                UFT_Helper.ShowMessageBox(_windowRef, "Order Check Failed", "No Line Item Selected for Placing", NorenConstants.IconType.Error);
                return false;
            }

            // When any-exchange rows are loaded, both the NSE and the BSE share must lie between 0
            // and 100.
            if (bAnyExch)
            {
                double NSE = GeneralConvertor.GetDoubleValue(nsePerc);
                double BSE = GeneralConvertor.GetDoubleValue(bsePerc);
                if (NSE > 100 || NSE < 0 || BSE > 100 || BSE < 0)
                {
                    UFT_Helper.ShowMessageBox(_windowRef, "Order Check Failed", "Please verify NSE and BSE percentage.", NorenConstants.IconType.Error);
                    return false;
                }
            }
            // A percentage must be above 0 and at most 100. An absolute amount must be positive
            // and pass the lot check against the first row's scrip.
            if (bInPerc)
            {
                if (GeneralConvertor.GetDoubleValue(txtQtyPerc) <= 0)
                {
                    _windowRef._coedPrc.Focus();
                    UFT_Helper.ShowMessageBox(_windowRef, "Order Check Failed", "Please Enter Valid Quantity(Perc).", NorenConstants.IconType.Error);
                    return false;
                }
                if (GeneralConvertor.GetDoubleValue(txtQtyPerc) > 100 || GeneralConvertor.GetDoubleValue(txtQtyPerc) <= 0)
                {
                    _windowRef._coedPrc.Focus();
                    UFT_Helper.ShowMessageBox(_windowRef, "Order Check Failed", "Partipication Quantity Should 0>x<=100.", NorenConstants.IconType.Error);
                    return false;
                }
            }
            else
            {
                if (GeneralConvertor.GetLongValue(txtQtyAbs) <= 0)
                {
                    _windowRef._plugScrip.Focus();
                    UFT_Helper.ShowMessageBox(_windowRef, "Order Check Failed", "Please Enter Valid Quantity.", NorenConstants.IconType.Error);
                    return false;
                }
                if (!DataValidator.CheckLotSize(txtQtyAbs, srcLineToPlaceOrd[0].lineItem.ScripInfo.ScripInfo, PlcConstants.BLK_ORD_LOT_VALIDATE_MSG, _windowRef))
                {
                    _windowRef._plugScrip.Focus();
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Order-level checks. isSubmit is true for the real send and turns on the AMO, pre-AMO and
        /// partial-error confirmations; previews skip those prompts.
        /// </summary>
        private bool ValidationAppBlkOrSimpOrd(bool isSubmit)
        {
            int qtySelectedLines = 0;
            foreach (mulPlaceLineItem item in srcLineToPlaceOrd)
            {
                if (item.bChecked)
                {
                    qtySelectedLines += 1;
                }
            }
            // At least one row must be checked.
            if (qtySelectedLines == 0)
            {
                UFT_Helper.ShowMessageBox(_windowRef, "Order Check Failed", "Please Select Single Line Item.", NorenConstants.IconType.Error);
                return false;
            }
            // Tradability is checked against the first row's scrip only.
            if (!DataValidator.IsTradableInstrument(srcLineToPlaceOrd[0].lineItem.ScripInfo.ScripInfo, _windowRef)) return false;
            if (string.IsNullOrEmpty(SelectedOrderType))
            {
                _windowRef._coTyp.Focus();
                UFT_Helper.ShowMessageBox(_windowRef, "Order Check Failed", "Order Type Not Selected", NorenConstants.IconType.Error);
                return false;
            }

            // With AMO or pre-AMO chosen, a checked row marked bIsUnderTan or bIsUnderTea that has
            // a positive quantity needs a Yes to continue. The search stops at the first such row,
            // and this prompt is shown for previews as well.
            if (IsPreAMO || IsAMO)
            {
                bool tanTea = false;
                foreach (var SelectedRow in srcLineToPlaceOrd)
                {
                    if (SelectedRow.bChecked && !tanTea)
                    {

                        if (SelectedRow.lineItem.bIsUnderTan || SelectedRow.lineItem.bIsUnderTea)
                        {
                            if (GeneralConvertor.GetLongValue(SelectedRow.qtyToPlc) > 0)
                            {
                                tanTea = true;
                                break;
                            }
                        }
                    }
                }
                if (tanTea)
                {
                    if (UFT_Helper.ShowMessageBox(null, "Order Desk", "Positions under LODR Review will be sent in T+2 MAV.\nProceed?",
                        NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Question, true, string.Empty) != 1) return false;
                }
            }
            bool bDiscQtyInPreAmo = false;
            foreach (mulPlaceLineItem item in srcLineToPlaceOrd)
            {
                string orderType = item.strSelOrdType;
                string lineRef = " Line Ref. [" + item.bluId + "] ";
                MarketWatchItem mwItem = item.lineItem.ScripInfo;
                // The per-row checks cover only checked rows with a positive quantity.
                if (!item.bChecked || GeneralConvertor.GetLongValue(item.qtyToPlc) <= 0) continue;

                bool bIsBuy = item.lineItem.TransType == "BUY" ? true : false;
                bool bBseQtyAvail = bAnyExch && GeneralConvertor.GetLongValue(item.BSEQty) > 0;
                if (!DataValidator.ValidateQty(item.qtyToPlc, mwItem.ScripInfo, _windowRef._plugScrip, _windowRef, PlcConstants.BLK_ORD_LOT_VALIDATE_MSG + lineRef))
                    return false;

                // MKT, SPL and SLMKT need no price. Any other type must pass a price check, and a
                // BSE price check too when the row has a BSE leg.
                bool bNeedPrice = orderType != PlcConstants.OrdTypeMKT && orderType != PlcConstants.OrdTypeSPL && orderType != PlcConstants.OrdTypeSLMKT;
                if (bNeedPrice)
                {
                    if (!DataValidator.ValidatePrice(item.ordPrice, mwItem.ScripInfo, _windowRef._coedPrice, _windowRef, "Price" + lineRef))
                        return false;
                    if (bBseQtyAvail)
                    {
                        if (!DataValidator.ValidatePrice(item.bsePrice, item.bseScripInfo?.ScripInfo, _windowRef._coedPrice, _windowRef, "BSE Price" + lineRef))
                            return false;
                    }
                }
                // Quantity is capped by UnPlacedQty on lines that allow algo operation, and by
                // UnAllocatedQty on all other lines.
                long maxQty = item.lineItem.bAllowAlgoOperation ? item.lineItem.UnPlacedQty : item.lineItem.UnAllocatedQty;
                if (MilaBex.UFT_Convertor.GetLongValue(item.qtyToPlc) > maxQty)
                {
                    UFT_Helper.ShowMessageBox(_windowRef, "Quantity Check Failed", lineRef + " Quantity to Place exceeds Available Quantity " + maxQty.ToString(), NorenConstants.IconType.Information);
                    return false;
                }
                // When the BSE picker is shown, an empty row duration is filled from the window.
                // An EOS duration, or a segment that does not allow disclosure, clears the row's
                // BSE disclosed quantity.
                if (bShowBseDur)
                {
                    if (string.IsNullOrEmpty(item.BseSelectedDuration))
                        item.BseSelectedDuration = SelectedBseOrderDur;
                    else if (item.BseSelectedDuration == "EOS" || ExchangePref.GetSegment(mwItem.ScripInfo.Exchange) == PlcConstants.SEG_DISC_NOT_ALLOWED)
                        item.bseDiscQty = "0";
                }
                // A scrip whose OptionType equals OrdTypeSPL cannot be used with an EOS duration.
                if (mwItem.ScripInfo.OptionType == PlcConstants.OrdTypeSPL && SelectedOrderDur == "EOS")
                {
                    UFT_Helper.ShowMessageBox(_windowRef, "Invalid Order", lineRef + Exchange + " : Order Type Not Supported with EOS Validity.", NorenConstants.IconType.Error);
                    return false;
                }
                // Outside block mode, disclosed quantity is checked per leg. Block mode clears
                // both disclosed quantities instead.
                if (!bIsBlockPlace)
                {
                    if (item.bIsAnyExch)
                    {
                        if (!VerifyLenthQty(item.nseScripInfo?.ScripInfo, item.discQty, item.NSEQty)) return false;
                        if (!VerifyLenthQty(item.bseScripInfo?.ScripInfo, item.bseDiscQty, item.BSEQty)) return false;
                    }
                    else if (!VerifyLenthQty(mwItem.ScripInfo, item.discQty, item.qtyToPlc)) return false;
                }
                else
                {
                    item.discQty = "0";
                    item.bseDiscQty = "0";
                }
                // SL and SLMKT are refused on lines that allow algo operation and with an EOS
                // duration. In other cases the trigger price is checked, and for SL it is also
                // checked against the row price together with the buy or sell side.
                if (item.lineItem.bAllowAlgoOperation)
                {
                    if (orderType == PlcConstants.OrdTypeSL || orderType == PlcConstants.OrdTypeSLMKT)
                    {
                        UFT_Helper.ShowMessageBox(_windowRef, "Invalid Order", lineRef + orderType + " Order Type Not Allowed for Algo Lines.", NorenConstants.IconType.Error);
                        return false;
                    }
                }
                if (orderType == PlcConstants.OrdTypeSL || orderType == PlcConstants.OrdTypeSLMKT)
                {
                    if (SelectedOrderDur == "EOS")
                    {
                        UFT_Helper.ShowMessageBox(_windowRef, "Invalid Order", $"{Exchange}{PlcConstants.CUST_WIDE_CODE_PRO}{orderType} Not Allowed with Validity {SelectedOrderDur}", NorenConstants.IconType.Error);
                        return false;
                    }
                    if (!DataValidator.ValidatePrice(item.trigPrice, mwItem.ScripInfo, _windowRef._coedTrigPrc, _windowRef, "Trigger Price"))
                        return false;
                    if (orderType == PlcConstants.OrdTypeSL && !DataValidator.ValidateTriggerPrice(bIsBuy, item.trigPrice, item.ordPrice, mwItem.ScripInfo, _windowRef._coedTrigPrc, _windowRef))
                        return false;
                }
                // Market protection is verified for the row price and, when the row has a BSE leg,
                // for bsePrice as well.
                if (!DataValidator.VerifyMarketProtection(bIsBuy, item.ordPrice, mktProtPerc, orderType, mwItem, item.lineItem, _windowRef, false))
                    return false;
                if (bBseQtyAvail && !DataValidator.VerifyMarketProtection(bIsBuy, item.bsePrice, mktProtPerc, orderType, item.bseScripInfo, item.lineItem, _windowRef, false))
                    return false;
                if (orderType == PlcConstants.OrdTypeSL || orderType == PlcConstants.OrdTypeSLMKT)
                {
                    if (!DataValidator.ValidatePrice(item.trigPrice, mwItem, _windowRef._coedTrigPrc, _windowRef, "Trigger Price" + lineRef))
                        return false;
                }
                // Priced types, including SPL, are checked again against the market watch item.
                // Unpriced types instead need a protection percent between 0 and 100.
                if (bNeedPrice || orderType == PlcConstants.OrdTypeSPL)
                {
                    if (!DataValidator.ValidatePrice(item.ordPrice, mwItem, _windowRef._coedPrice, _windowRef, "Price" + lineRef))
                        return false;
                    if (bBseQtyAvail && !DataValidator.ValidatePrice(item.bsePrice, item.bseScripInfo, _windowRef._coedPrice, _windowRef, "BSE Price" + lineRef))
                        return false;
                }
                else
                {
                    double prot = MilaBex.UFT_Convertor.GetDoubleValue(mktProtPerc);
                    if (prot > 100 || prot < 0)
                    {
                        _windowRef._coedMktProt.Focus();
                        UFT_Helper.ShowMessageBox(_windowRef, "Order Check Failed", "Market Protection Should be Between 0 and 100.", NorenConstants.IconType.Error);
                        return false;
                    }
                }
                // A pre-AMO row with any disclosed quantity switches the pre-AMO confirmation to
                // its shorter text.
                if (IsPreAMO && GeneralConvertor.GetLongValue(item.discQty) > 0)
                    bDiscQtyInPreAmo = true;
                else if (IsPreAMO && bAnyExch && GeneralConvertor.GetLongValue(item.bseDiscQty) > 0)
                    bDiscQtyInPreAmo = true;
                // In block mode, the minimum order value errors are refreshed for all checked rows
                // each time a checked row passes the checks above.
                if (bIsBlockPlace) cmdProtectionPriceChangeHandler();
            }
            string tp = PlcConstants.Proced_TO_PLACE_ORDER;
            // On submit, pre-AMO and AMO each need OK in their own confirmation box, and both
            // boxes can be asked in turn.
            if (IsPreAMO && isSubmit)
            {
                string message = "Attempting to Place PreMarket/PreMarket Orders " + tp;
                if (bDiscQtyInPreAmo) message = "Attempting to Place Orders" + tp;
                if (UFT_Helper.ShowMessageBox(null, "Order Desk", message, NorenConstants.MsgBoxButtons.OKCancel, NorenConstants.IconType.Question, true, "For Placing Selected Orders, Please Click On Yes Button... For Cancelling this Operation Click On No Button") != 1)
                    return false;
            }
            if (IsAMO && isSubmit)
            {
                if (UFT_Helper.ShowMessageBox(null, "Order Desk", "Attempting to Place AMO Orders " + tp, NorenConstants.MsgBoxButtons.OKCancel,
                    NorenConstants.IconType.Question, true, "For Placing Selected Orders, Please Click On Yes Button... For Cancelling this Operation Click On No Button") != 1)
                    return false;
            }
            // counter counts the checked rows. If every row is checked and any has an error,
            // submit is refused outright; otherwise the user may choose to go on, and the order
            // builders then skip the error rows.
            int counter = 0;
            bool blErrExits = false;
            foreach (mulPlaceLineItem item in srcLineToPlaceOrd)
            {
                if (item.bChecked)
                {
                    if (!string.IsNullOrWhiteSpace(item.strErr)) blErrExits = true;
                    counter++;
                }
            }

            if (blErrExits && isSubmit)
            {
                if (counter == srcLineToPlaceOrd.Count)
                {
                    UFT_Helper.ShowMessageBox(_windowRef, "Order Check Failed", "Error(s) Reported in All Selected Orders.", NorenConstants.IconType.Error);
                    return false;
                }
                if (UFT_Helper.ShowMessageBox(null, "Order Desk", "Error(s) Reported in Some Line(s) Continue to Place Selected Orders",
                    NorenConstants.MsgBoxButtons.OKCancel, NorenConstants.IconType.Question, true, "For Placing Selected Orders, Please Click On Yes Button... For Cancelling this Operation Click On No Button") != 1) return false;
            }
            return true;
        }
        /// <summary>
        /// Disclosed-quantity check for one leg. A missing scrip, or a non-positive quantity or
        /// disclosed quantity, passes without the check.
        /// </summary>
        private bool VerifyLenthQty(SyreVex.ScripData scrip, string discQty, string qty)
        {
            long qtyVal = GeneralConvertor.GetLongValue(qty);
            long discVal = GeneralConvertor.GetLongValue(discQty);
            if (scrip == null || qtyVal <= 0 || discVal <= 0) return true;
            return DataValidator.ValidateDisclosedQty(scrip, discQty, qty, _windowRef._coedDiscQty, _windowRef);
        }
        /// <summary>
        /// Opens the ApplyLinePrice window with this window and a new list holding the same row
        /// objects, checked or not.
        /// </summary>
        private void cmdApplyPricePriceHandler()
        {
            if (srcLineToPlaceOrd == null || srcLineToPlaceOrd.Count == 0) return;
            List<mulPlaceLineItem> lines = new List<mulPlaceLineItem>();
            foreach (var item in srcLineToPlaceOrd)
            {
                lines.Add(item);
            }
            NorenStores.uft_GCommands.OpenWindow("ApplyLinePrice", new object[] { _windowRef, lines });
        }
        /// <summary>
        /// Re-runs distribution from whichever box is active and then recomputes the total. It
        /// returns at once while _processingDistribution is set.
        /// </summary>
        public void RefreshLineQty()
        {
            if (_processingDistribution) return;
            if (bInPerc) cmdQtyTextChangePriceHandler(txtQtyPerc, false);
            else cmdQtyTextChangePriceHandler(txtQtyAbs, true);
            cmdCalcTotalPricePrice();
        }
        /// <summary>
        /// After the line scrips are replaced the quantity box takes the current scrip again and
        /// the line quantities are recalculated.
        /// </summary>
        internal void ReloadScripData()
        {
            _windowRef._plugScrip.SetScripInfo(CurrentScrip?.ScripInfo);
            RefreshLineQty();
        }
        /// <summary>
        /// Shows one message if any checked row carries error text, and nothing otherwise.
        /// </summary>
        internal void ShowLineErrors()
        {
            bool isError = false;
            foreach (var item in srcLineToPlaceOrd)
            {
                if (item.bChecked && !string.IsNullOrWhiteSpace(item.strErr)) isError = true;
            }
            if (isError)
            {
                UFT_Helper.ShowMessageBox(_windowRef, "Incomplete Distribution", "Error(s) Reported in Selected Line(s). Please Check Line Remarks.", NorenConstants.IconType.Information);
            }
        }
        /// <summary>
        /// Block mode goes to ProcessBlockOrd and plain mode to ProcessLineOrd. Both return null
        /// when validation fails.
        /// </summary>
        private List<SlicePreviewItem> ProcessOrdEntryHandler(bool isPreview)
        {
            if (!bIsBlockPlace) return ProcessLineOrd(isPreview);
            return ProcessBlockOrd(isPreview);
        }
        private void quoteTimerTick(object sender, EventArgs e)
        {
            cmdCalcTotalPricePrice();
        }
        /// <summary>
        /// Returns the window to its plain-mode defaults. It clears prices, flags, rows, scrip and
        /// exchange while keeping the loaded picker lists, empties the remarks box and stops the
        /// quote timer.
        /// </summary>
        internal void ResetWindow()
        {
            // Price and TriggerPrice are set before the rows are cleared, so they first write "0"
            // into the matching rows.
            Price = "0";
            TriggerPrice = "0";
            _processingDistribution = false;
            bIsBlockPlace = false;
            bAnyExch = false;
            _isSelEI = false;
            IsAMO = false;
            IsPreAMO = false;
            bShowBseDur = false;
            bShowAlgoNameCol = true;
            bShowDiscQtyCol = true;
            bShowBseDiscQtyCol = false;
            bReadOnlyDiscQtyCol = false;
            mktProtPerc = "0";
            strTotalPlcQty = "0";
            srcLineToPlaceOrd.Clear();
            CurrentScrip = null;
            // Setting Exchange to null only stores the null; the lists stay loaded for the next
            // open.
            Exchange = null;
            undDSubLines.Clear();
            _windowRef._plugScrip.SetScripInfo((SyreVex.ScripData)null);
            _windowRef.txtOrdRemarks.Text = string.Empty;
            // The first order type is reselected from whichever list is still loaded.
            if (OrderTypes?.Count > 0) SelectedOrderType = OrderTypes[0];
            quoteTimer.Stop();
        }
        #endregion

        /// <summary>
        /// Submit command. It builds and sends orders for the current mode, and the window closes
        /// once validation has passed.
        /// </summary>
        void cmdDefaultBtnHandler()
        {
            ProcessOrdEntryHandler(false);
        }
        void cmdToggleHandler()
        {
            cmdQtyCalcPriceHandler();
        }
        void cmdSliceInfoHandler()
        {
            cmdSliceInfoPriceHandler();
        }
        void cmdApplyPriceHandler()
        {
            cmdApplyPricePriceHandler();
        }
        void cmdChkUnchkLinePriceHandler()
        {
            cmdChkUnchkLinePriceMethodHandler();
        }

        /// <summary>
        /// Any non-blank parameter unchecks and a blank one checks. The flag holds off the
        /// refreshes of single rows, and one refresh runs at the end.
        /// </summary>
        void cmdChkAllColPriceMethodHandler(string strValue)
        {
            _processingDistribution = true;
            bool isChecked = string.IsNullOrWhiteSpace(strValue);
            foreach (var item in srcLineToPlaceOrd)
            {
                item.bChecked = isChecked;
            }
            _processingDistribution = false;
            RefreshLineQty();
        }
        /// <summary>
        /// Only rows whose sub-line id is not above zero as a number, which are the parent lines,
        /// are changed.
        /// </summary>
        void cmdChkAllLinesPriceMethodHandler(string strValue)
        {
            _processingDistribution = true;
            bool isChecked = string.IsNullOrWhiteSpace(strValue);
            foreach (var item in srcLineToPlaceOrd)
            {

                if (GeneralConvertor.GetLongValue(item.lineItem.SubLineOrdId) <= 0)
                    item.bChecked = isChecked;
            }
            _processingDistribution = false;
            RefreshLineQty();
        }
        /// <summary>
        /// Only rows with a positive sub-line id are changed.
        /// </summary>
        void cmdChkAllUndLinesPriceMethodHandler(string strValue)
        {
            _processingDistribution = true;
            bool isChecked = string.IsNullOrWhiteSpace(strValue);
            foreach (var item in srcLineToPlaceOrd)
            {

                if (GeneralConvertor.GetLongValue(item.lineItem.SubLineOrdId) > 0)
                    item.bChecked = isChecked;
            }
            _processingDistribution = false;
            RefreshLineQty();
        }
        /// <summary>
        /// Flips the selected row's check and redistributes the quantity, so the row gains or loses
        /// its share at once.
        /// </summary>
        void cmdChkUnchkLinePriceMethodHandler()
        {
            if (selLineOrdItem == null) return;
            selLineOrdItem.bChecked = !selLineOrdItem.bChecked;
            RefreshLineQty();
        }
    }
}
