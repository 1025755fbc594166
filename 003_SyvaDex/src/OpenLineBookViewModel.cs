/*
 * Backs the open line book grid: it reads the shared line collection from the blu store, tracks
 * the single and multiple selection, and binds each command to a handler. Handlers check the
 * selection and then hand off to NorenStores services: the bluActions and bluStore helpers, the
 * window opener, or the request brokers. SetView must run before any handler that reads grid rows
 * through LineBookView. Those handlers use the grid's selected rows, not SelectedItems. Setting
 * SelectedItem recomputes the header texts and the manual-fill switches. Three grid filter toggles
 * keep at most one filter active by clearing before they apply.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Input;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Data.Filtering.Helpers;
using OmsProtos;
using MilaBex;
using SyreVex;
using NorenBluApi;
using SyvaDex.UFT_Stores;
using static SyvaDex.UFT_Helper;
using Constants = MilaBex.Constants;

namespace SyvaDex
{
    /// <summary>
    /// Holds no line data of its own. LineList reads straight through to the blu store, and each
    /// handler ends in a store, action, broker or window-opener call. Most of the code here is
    /// selection checks, routing between handlers, and notification plumbing for bound properties.
    /// </summary>
    public sealed class OpenLineBookViewModel : BaseWinViewModel
    {
        /// <summary>
        /// Rows pinned above the grid's scrolling area by PinBasket and removed by UnPinBasket. The
        /// constructor creates the collection empty, and the view binds it through FixedTopRows.
        /// </summary>
        ObservableCollection<LineBookItem> _fixedTopRows;

        /// <summary>
        /// Public timer field, alongside RefreshTimer, which stamps LastRefreshTime and sends the
        /// timed line request. System.Timers.Timer raises Elapsed on a thread-pool thread, not the
        /// dispatcher thread.
        /// </summary>
        public System.Timers.Timer LineBookTimer;

        List<LineBookItem> _linesToReassign;
        /// <summary>
        /// Becomes true once RefreshTimer has sent its timed request. No method shown here sets it
        /// back to false.
        /// </summary>
        private bool _bTimerReqSent;
        private bool _bRefresh;
        private bool _enableManualFill;
        private bool _enableManualFillUpload;
        /// <summary>
        /// Backing field for SelectedItem. Its setter derives the two header strings and both
        /// manual-fill switches from the row stored here.
        /// </summary>
        private LineBookItem _selectedItem;
        /// <summary>
        /// Starts as null, so CancelUnderLineHeader has no text until the first non-null row is
        /// selected.
        /// </summary>
        private string _CancelUnderLineHeader;
        /// <summary>
        /// The initial text equals the one the SelectedItem setter uses for rows that are not
        /// manual fill, so the modify header reads correctly before any row is chosen.
        /// </summary>
        string _modifyUnderLineHeader = "Edit algorithmic parameters";

        private RCommand<object> _cmdPlaceLine;
        private RCommand<object> _cmdPlaceLinePro;
        private RCommand<object> _cmdPlaceBlockLine;
        private RCommand<object> _cmdplaceBlockOrder;
        private RCommand<object> _cmdToStg;
        private RCommand<object> _cmdToAlgo;
        private RCommand<object> _cmdToReasgnAlgo;
        private RCommand<object> _cmdPauseLine;
        private RCommand<object> _cmdResumeLine;
        private RCommand<object> _cmdCustBsktGrp;
        private RelayCommand _cmdViewAlgoLine;
        private RelayCommand _cmdOpenStgBook;
        private RelayCommand _cmdModifyAlgoLine;
        private RCommand<object> _cmdManualFillUpLoad;
        private RelayCommand _cmdViewUnderlines;
        private RelayCommand _cmdViewOnlyUndOrd;
        private RelayCommand _cmdBluHistory;
        private ICommand _cmdCreateSubLine;
        private ICommand _cmdPinBasket;
        private ICommand _cmdUnPinBasket;
        private ICommand _cmdModifySubLine;
        private RelayCommand _cmdReassignULToSelf;
        private RelayCommand _cmdManualTrades;
        private ICommand _cmdReassignSubLine;
        private string _lastRefreshTime;
        private ICommand _cmdAcceptReject;
        private ICommand _cmdRefreshTimer;
        private ICommand _cmdCancelOrder;
        private ICommand _cmdCancelLU;
        private RCommand<object> _cmdManualFill;
        private RelayCommand _cmdModifyLineUnderline;
        private RelayCommand _cmdConvertAlgoToManual;
        private RelayCommand _cmdDeleteButtonEvent;
        private RelayCommand _cmdCancelManualFill;
        private RelayCommand _cmdCancelManualFillLine;
        private RelayCommand _cmdModifyLineManualFill;
        private RelayCommand _cmdDoneForTheday;
        private RelayCommand _cmdModifyBlu;
        private RelayCommand _cmdCancelBlu;
        private RelayCommand _cmdToggleSwitch;
        private RelayCommand _cmdLoadManualLineForBakset;
        private RelayCommand _cmdReassignLineToSelf;
        private RelayCommand _cmdReassignLinesFromLB;
        private RelayCommand _cmdReassignToSelf;
        private RelayCommand _cmdReassignLineUnderlineToSelf;
        private RelayCommand _cmdModifyLine;
        private RCommand<object> _cmdAcceptRejectFixBasketForSelf;
        private RCommand<object> _cmdModifyPendingFixWO;
        private RCommand<object> _cmdCancelPendingFixWO;
        private RelayCommand _cmdAcceptRejectFixAlgoBasketForSelf;
        private RelayCommand _cmdModifyPendingFixAlgo;
        private RelayCommand _cmdCancelPendingFixAlgo;
        private RelayCommand _cmdApplyLineOnlyFilter;
        private RelayCommand _cmdApplyLineULFilter;
        private RelayCommand _cmdApplyAlgoLineUnderlineFilter;
        private RelayCommand _cmdClearFilter;
        private DelegateCommand<string> _cmdBranchoff;
        private RCommand<object> _cmdBrnOfAlgo;
        private RelayCommand _cmdBrnOfManual;
        private RelayCommand _cmdUserCustomize;
        private RelayCommand _cmdBluSummary;
        private RCommand<object> _cmdScripAlert;
        private RCommand<object> _cmdBluScripAlert;
        private RCommand<object> _cmdMultiModifyPrice;
        private RCommand<object> _cmdMultiModifyPriceBluFromLB;
        private RCommand<object> _cmdAcknowledge;
        private List<LineBookItem> _underLinesToReassign;
        /// <summary>
        /// The multi-row selection, created empty in the constructor. Several handlers hand it on
        /// whole to store and action calls, while others read the grid's selected rows instead.
        /// </summary>
        private ObservableCollection<LineBookItem> _selectedItems;

        /// <summary>
        /// The bound view, set only through SetView. Handlers that read selected rows or column
        /// filters dereference it directly.
        /// </summary>
        public OpenLineBook LineBookView;

        /// <summary>
        /// Binds every command to its handler. RCommand entries carry a transaction type next to
        /// the handler, while RelayCommand entries wrap parameterless calls. Binding names and
        /// handler names differ in many pairs, for example cmdViewUnderlines runs BrokerViewBasket
        /// and cmdCancelManualFill runs ConvertManualfileToAlgoToStg. Trace a button through this
        /// table, not by its name.
        /// </summary>
        public OpenLineBookViewModel()
        {
            FixedTopRows = new ObservableCollection<LineBookItem>();
            cmdPlaceLine = new RCommand<object>(UFT_Enums.TransType.PlaceLine, PlaceLine);
            cmdPlaceLinePro = new RCommand<object>(UFT_Enums.TransType.PlaceLinePro, PlaceLinePro);
            cmdPlaceBlockLine = new RCommand<object>(UFT_Enums.TransType.PlaceBlockLine, PlaceBlockLines);
            // The only command whose transaction type comes from UFTConfig.ToStgTransType instead
            // of a fixed UFT_Enums value.
            cmdToStg = new RCommand<object>(UFTConfig.ToStgTransType, AddLinesToStg);
            // The reassign, pause, resume and branch-off algo commands are registered under this
            // same AssignStg type.
            cmdToAlgo = new RCommand<object>(UFT_Enums.TransType.AssignStg, AddLineToStaging);
            cmdToReasgnAlgo = new RCommand<object>(UFT_Enums.TransType.AssignStg, ReassignLinesToAlgo);
            cmdPauseLine = new RCommand<object>(UFT_Enums.TransType.AssignStg, PauseLines);
            cmdResumeLine = new RCommand<object>(UFT_Enums.TransType.AssignStg, ResumeLines);
            cmdCustBsktGrp = new RCommand<object>(UFT_Enums.TransType.CustBasketGroup, CustomizeBasketGroup);
            // The view command goes to AddLineToAlgoSingleLine, which branches on the Tan and Tea
            // flags of the selected line.
            cmdViewAlgoLine = new RelayCommand(() => AddLineToAlgoSingleLine());
            cmdModifyAlgoLine = new RelayCommand(() => AddLineToAlgoFromlineBook());
            cmdOpenStgBook = new RelayCommand(() => ModifyAlgoToStg());
            cmdManualFillUpLoad = new RCommand<object>(UFT_Enums.TransType.ManualFillUpload, UploadManualFile);
            cmdAcknowledge = new RCommand<object>(UFT_Enums.TransType.Acknowledge, AcknowledgeLine);
            cmdCreateSubLine = new RelayCommand(() => CreateSubLine());
            cmdPinBasket = new RelayCommand(() => PinBasket());
            cmdUnPinBasket = new RelayCommand(() => UnPinBasket());
            cmdModifySubLine = new RelayCommand(() => PlaceBlockLine());
            // Despite its name, this command runs ConvertAlgoToManual over the grid's selected
            // rows.
            cmdReassignULToSelf = new RelayCommand(() => ConvertAlgoToManual());
            cmdAcceptReject = new RelayCommand(() => AcceptReject());
            cmdRefreshTimer = new RelayCommand(() => RefreshLineBook());
            cmdCancelOrder = new RelayCommand(() => CancelLineOrder());
            // Routes by placed quantity. CancelOrder cancels live orders when PlacedQty is above
            // zero, and otherwise converts the selection to manual.
            cmdCancelLU = new RelayCommand(() => CancelOrder());
            cmdManualFill = new RCommand<object>(UFT_Enums.TransType.ManualFill, ManualFill);
            cmdManualTrades = new RelayCommand(() => AddLineToStaging());
            cmdReassignSubLine = new RelayCommand(() => ReassignLinesToUser());
            cmdConvertAlgoToManual = new RelayCommand(() => ReassignLineUnderlinesToUser());
            cmdCancelManualFill = new RelayCommand(() => ConvertManualfileToAlgoToStg());
            cmdCancelManualFillLine = new RelayCommand(() => ConvertLineFromStgToMFU());
            cmdDeleteButtonEvent = new RelayCommand(() => ToggleModifyFillButton());
            cmdModifyLineManualFill = new RelayCommand(() => ConvertOtherElmToPenFix());
            cmdDoneForTheday = new RelayCommand(() => DoneForTheday());
            cmdModifyBlu = new RelayCommand(() => ModifyBlu());
            cmdCancelBlu = new RelayCommand(() => CancelBlu());
            cmdToggleSwitch = new RelayCommand(() => ToggleBluSwitch());
            // Passes true as the lock flag into RejectLine. The cancel-manual-fill paths call the
            // overload without it.
            cmdLoadManualLineForBakset = new RelayCommand(() => RejectLine(true));
            cmdReassignLineToSelf = new RelayCommand(() => ReassignLinesToSelf());
            cmdReassignToSelf = new RelayCommand(() => ReassignToUser());
            cmdReassignLineUnderlineToSelf = new RelayCommand(() => ReassignLineUnderlineToSelf());
            cmdModifyLine = new RelayCommand(() => ModifyLine());
            cmdModifyLineUnderline = new RelayCommand(() => PlaceNewLineProcess());
            cmdAcceptRejectFixBasketForSelf = new RCommand<object>(UFT_Enums.TransType.FixBasket, AcceptRejectFixBasketForSelf);
            cmdModifyPendingFixWO = new RCommand<object>(UFT_Enums.TransType.FixBasket, ModifyPendingFixWO);
            cmdCancelPendingFixWO = new RCommand<object>(UFT_Enums.TransType.FixBasket, CancelPendingFixWO);
            cmdAcceptRejectFixAlgoBasketForSelf = new RelayCommand(() => AcceptRejectFixAlgoBasketForSelf());
            cmdModifyPendingFixAlgo = new RelayCommand(() => ModifyPendingFixAlgo());
            cmdCancelPendingFixAlgo = new RelayCommand(() => CancelPendingFixAlgo());
            cmdplaceBlockOrder = new RCommand<object>(UFT_Enums.TransType.PlaceBlockOrder, PlaceBlockOrder);
            // Bound to SendMultiplaceOrders, which queries line details once per basket owned by
            // the logged-in user.
            cmdReassignLinesFromLB = new RelayCommand(() => SendMultiplaceOrders());
            cmdApplyLineOnlyFilter = new RelayCommand(() => ToggleLineOnlyFilter());
            cmdApplyLineULFilter = new RelayCommand(() => ToggleViewUnderLines());
            cmdApplyAlgoLineUnderlineFilter = new RelayCommand(() => ToggleViewOnlyUndOrds());
            cmdScripAlert = new RCommand<object>(UFT_Enums.TransType.ScripAlert, SendMultiAlerts);
            // This blu alert command is registered under the Acknowledge transaction type, not
            // under ScripAlert.
            cmdBluScripAlert = new RCommand<object>(UFT_Enums.TransType.Acknowledge, SendMultiAlertsFromLB);
            cmdMultiModifyPrice = new RCommand<object>(UFT_Enums.TransType.ModifyPrice, MultiModifyCriteria);
            cmdMultiModifyPriceBluFromLB = new RCommand<object>(UFT_Enums.TransType.ModifyPrice, MultiModifyPriceBluFromLB);
            cmdBluSummary = new RelayCommand(() => ShowBluSummary());
            cmdClearFilter = new RelayCommand(() => ClearFilters());
            cmdUserCustomize = new RelayCommand(() => ShowUserCustomize());
            cmdViewUnderlines = new RelayCommand(() => BrokerViewBasket());
            cmdViewOnlyUndOrd = new RelayCommand(() => getBaksetStatistics());
            cmdBluHistory = new RelayCommand(() => GetBasketFills());
            cmdBrnOfAlgo = new RCommand<object>(UFT_Enums.TransType.AssignStg, BluBranchOffAlgo);
            cmdBrnOfManual = new RelayCommand(() => BluBranchOffLine());
            // Hold and unhold share HoldUnhold. The flag only picks which confirmation text is
            // shown.
            cmdHold = new RelayCommand(() => HoldUnhold(true));
            cmdUnhold = new RelayCommand(() => HoldUnhold(false));
            cmdAggregatedBluFills = new RelayCommand(() => viewBluDetailsFromLB());
            cmdReassignBasket = new RelayCommand(() => ReassignAlgoOrdersFromBlu());
            // Read once at construction, so AllowUnsolModify reflects the user's enabled segments
            // at that moment only.
            if (NorenStores.userData.EnabledSegSet.Contains(UFT_Enums.TransType.UnsolModify))
            {
                AllowUnsolModify = true;
            }
            // Created here so that PlaceLinePro and PlaceBlockLines, which call
            // SelectedItems.ToList(), find a collection even before any selection.
            SelectedItems = new ObservableCollection<LineBookItem>();
            cmdHoldUnholdShortcut = new RelayCommand(() => UncheckWokingLinesOfLB());
            cmdVWAPStatistics = new RCommand<object>(UFT_Enums.TransType.VwapStatistics, VWAPStatistics);
        }

        public ObservableCollection<LineBookItem> FixedTopRows
        {
            get { return _fixedTopRows; }
            set
            {
                // Equals on two collections compares references, so assigning the same instance
                // again raises no notification.
                if (Equals(_fixedTopRows, value)) { return; }

                _fixedTopRows = value;
                RaisePropertyChanged(nameof(FixedTopRows));
            }
        }

        /// <summary>
        /// No backing field: each get returns the store's current LineItems collection. The grid
        /// and any other reader share that instance, and this property raises no change event of
        /// its own.
        /// </summary>
        public ObservableCollectionCore<LineBookItem> LineList
        {
            get { return NorenStores.bluStore.LineItems; }
        }

        public List<LineBookItem> LinesToReassign
        {
            get { return _linesToReassign; }
            set
            {
                if (Equals(_linesToReassign, value)) { return; }

                _linesToReassign = value;
                RaisePropertyChanged(nameof(LinesToReassign));
            }
        }

        /// <summary>
        /// The getter is compared with the new value, so an unchanged value skips both the store
        /// and the notification.
        /// </summary>
        public bool bTimerReqSent
        {
            get { return _bTimerReqSent; }
            set
            {
                if (bTimerReqSent == value) { return; }

                _bTimerReqSent = value;
                RaisePropertyChanged(nameof(bTimerReqSent));
            }
        }

        public bool bRefresh
        {
            get { return _bRefresh; }
            set
            {
                if (bRefresh == value) { return; }

                _bRefresh = value;
                RaisePropertyChanged(nameof(bRefresh));
            }
        }

        public bool EnableManualFill
        {
            get { return _enableManualFill; }
            set
            {
                if (EnableManualFill == value) { return; }

                _enableManualFill = value;
                RaisePropertyChanged(nameof(EnableManualFill));
            }
        }

        public bool EnableManualFillUpload
        {
            get { return _enableManualFillUpload; }
            set
            {
                if (EnableManualFillUpload == value) { return; }

                _enableManualFillUpload = value;
                RaisePropertyChanged(nameof(EnableManualFillUpload));
            }
        }

        /// <summary>
        /// Selecting a row recomputes the modify and cancel header texts and whether manual fill
        /// and manual fill upload are offered. The two switches depend on the user's enabled
        /// transaction types and on the row's basket logic, NOE and sub-line id.
        /// </summary>
        public LineBookItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // Reference comparison, so reselecting the same row object changes nothing. A
                // different object with equal data still goes through the full recompute.
                if (Equals(_selectedItem, value)) { return; }

                _selectedItem = value;
                // A null value is stored without notification. SelectedItem raises no
                // PropertyChanged, and both headers and manual-fill switches keep the values of
                // the previous row.
                if (_selectedItem != null)
                {
                    // Manual fill rows get the manual fill header pair. Every other row falls back
                    // to the algo-parameter text and the underline cancel header.
                    if (SelectedItem.IsManualFill)
                    {
                        ModifyUnderLineHeader = AppResources.HeaderModifyManualFill;
                        CancelUnderLineHeader = AppResources.HeaderCancelManualFill;
                    }
                    else
                    {
                        ModifyUnderLineHeader = "Edit algorithmic parameters";
                        CancelUnderLineHeader = AppResources.HeaderCancelUnderLine;
                    }

                    // Manual fill needs four things: the ManualFill type in the user's enabled
                    // set, a line-level row with an empty SubLineOrdId, a basket logic that is
                    // none of the three algo kinds, and either a manual basket or a UI row with
                    // NOE equal to NEW. For example, a UI row with NOE NEW and no sub-line enables
                    // it, while the same row with NOE OLD does not.
                    if (NorenStores.userData.EnabledSegSet.Contains(UFT_Enums.TransType.ManualFill) && string.IsNullOrEmpty(SelectedItem.SubLineOrdId)
                        && SelectedItem.BasketLogic != MilaBex.Constants.ALGOLINE_STR && SelectedItem.BasketLogic != MilaBex.Constants.ALGOSUBLINE_STR && SelectedItem.BasketLogic != MilaBex.Constants.ALGOBSKT_STR
                        && ((SelectedItem.BasketLogic == MilaBex.Constants.UI_STR && SelectedItem.NOE == MilaBex.Constants.NEW_STR) || SelectedItem.BasketLogic == MilaBex.Constants.MANUALBSKT_STR))
                    {
                        EnableManualFill = true;
                    }
                    else
                    {
                        EnableManualFill = false;
                    }

                    // Same test as manual fill, except that SubLineOrdId is not checked. A
                    // sub-line row of a manual basket can therefore enable upload while manual
                    // fill stays off.
                    if (NorenStores.userData.EnabledSegSet.Contains(UFT_Enums.TransType.ManualFillUpload)
                        && SelectedItem.BasketLogic != MilaBex.Constants.ALGOLINE_STR && SelectedItem.BasketLogic != MilaBex.Constants.ALGOSUBLINE_STR && SelectedItem.BasketLogic != MilaBex.Constants.ALGOBSKT_STR
                        && ((SelectedItem.BasketLogic == MilaBex.Constants.UI_STR && SelectedItem.NOE == MilaBex.Constants.NEW_STR) || SelectedItem.BasketLogic == MilaBex.Constants.MANUALBSKT_STR))
                    {
                        EnableManualFillUpload = true;
                    }
                    else
                    {
                        EnableManualFillUpload = false;
                    }

                    // These raises are explicit because the setter body above does not raise for
                    // SelectedItem itself. EnableManualFill is raised again even when its own
                    // setter already raised it, while EnableManualFillUpload relies on its setter
                    // alone.
                    RaisePropertyChanged(nameof(SelectedItem));
                    RaisePropertyChanged(nameof(EnableManualFill));
                }
            }
        }

        public string CancelUnderLineHeader
        {
            get => _CancelUnderLineHeader;
            set
            {
                // Ordinal comparison, so texts that differ only in case or culture still count as
                // a change and are raised.
                if (string.Equals(_CancelUnderLineHeader, value, StringComparison.Ordinal))
                    return;

                _CancelUnderLineHeader = value;
                RaisePropertyChanged(nameof(CancelUnderLineHeader));
            }
        }

        public string ModifyUnderLineHeader
        {
            get => _modifyUnderLineHeader;
            set
            {
                if (string.Equals(_modifyUnderLineHeader, value, StringComparison.Ordinal))
                    return;

                _modifyUnderLineHeader = value;
                RaisePropertyChanged(nameof(ModifyUnderLineHeader));
            }
        }

        /// <summary>
        /// Each command property below follows one pattern: the constructor assigns it once, and
        /// the setter notifies only when a different instance is assigned. The equality test is by
        /// reference for command objects.
        /// </summary>
        public RCommand<object> cmdPlaceLine
        {
            get { return _cmdPlaceLine; }
            set
            {
                if (Equals(_cmdPlaceLine, value)) { return; }

                _cmdPlaceLine = value;
                RaisePropertyChanged(nameof(cmdPlaceLine));
            }
        }
        public RCommand<object> cmdPlaceLinePro
        {
            get { return _cmdPlaceLinePro; }
            set
            {
                if (Equals(_cmdPlaceLinePro, value)) { return; }

                _cmdPlaceLinePro = value;
                RaisePropertyChanged(nameof(cmdPlaceLinePro));
            }
        }
        public RCommand<object> cmdPlaceBlockLine
        {
            get { return _cmdPlaceBlockLine; }
            set
            {
                if (Equals(_cmdPlaceBlockLine, value)) { return; }

                _cmdPlaceBlockLine = value;
                RaisePropertyChanged(nameof(cmdPlaceBlockLine));
            }
        }
        public RCommand<object> cmdplaceBlockOrder
        {
            get { return _cmdplaceBlockOrder; }
            set
            {
                if (Equals(_cmdplaceBlockOrder, value)) { return; }

                _cmdplaceBlockOrder = value;
                RaisePropertyChanged(nameof(cmdplaceBlockOrder));
            }
        }
        public RCommand<object> cmdToStg
        {
            get { return _cmdToStg; }
            set
            {
                if (Equals(_cmdToStg, value)) { return; }

                _cmdToStg = value;
                RaisePropertyChanged(nameof(cmdToStg));
            }
        }
        public RCommand<object> cmdToAlgo
        {
            get { return _cmdToAlgo; }
            set
            {
                if (Equals(_cmdToAlgo, value)) { return; }

                _cmdToAlgo = value;
                RaisePropertyChanged(nameof(cmdToAlgo));
            }
        }
        public RCommand<object> cmdToReasgnAlgo
        {
            get { return _cmdToReasgnAlgo; }
            set
            {
                if (Equals(_cmdToReasgnAlgo, value)) { return; }

                _cmdToReasgnAlgo = value;
                RaisePropertyChanged(nameof(cmdToReasgnAlgo));
            }
        }
        public RCommand<object> cmdPauseLine
        {
            get { return _cmdPauseLine; }
            set
            {
                if (Equals(_cmdPauseLine, value)) { return; }

                _cmdPauseLine = value;
                RaisePropertyChanged(nameof(cmdPauseLine));
            }
        }
        public RCommand<object> cmdResumeLine
        {
            get { return _cmdResumeLine; }
            set
            {
                if (Equals(_cmdResumeLine, value)) { return; }

                _cmdResumeLine = value;
                RaisePropertyChanged(nameof(cmdResumeLine));
            }
        }
        public RCommand<object> cmdCustBsktGrp
        {
            get { return _cmdCustBsktGrp; }
            set
            {
                if (Equals(_cmdCustBsktGrp, value)) { return; }

                _cmdCustBsktGrp = value;
                RaisePropertyChanged(nameof(cmdCustBsktGrp));
            }
        }
        public RelayCommand cmdViewAlgoLine
        {
            get { return _cmdViewAlgoLine; }
            set
            {
                if (Equals(_cmdViewAlgoLine, value)) { return; }

                _cmdViewAlgoLine = value;
                RaisePropertyChanged(nameof(cmdViewAlgoLine));
            }
        }
        public RelayCommand cmdOpenStgBook
        {
            get { return _cmdOpenStgBook; }
            set
            {
                if (Equals(_cmdOpenStgBook, value)) { return; }

                _cmdOpenStgBook = value;
                RaisePropertyChanged(nameof(cmdOpenStgBook));
            }
        }
        public RelayCommand cmdModifyAlgoLine
        {
            get { return _cmdModifyAlgoLine; }
            set
            {
                if (Equals(_cmdModifyAlgoLine, value)) { return; }

                _cmdModifyAlgoLine = value;
                RaisePropertyChanged(nameof(cmdModifyAlgoLine));
            }
        }
        public RCommand<object> cmdManualFillUpLoad
        {
            get { return _cmdManualFillUpLoad; }
            set
            {
                if (Equals(_cmdManualFillUpLoad, value)) { return; }

                _cmdManualFillUpLoad = value;
                RaisePropertyChanged(nameof(cmdManualFillUpLoad));
            }
        }
        public RelayCommand cmdViewUnderlines
        {
            get { return _cmdViewUnderlines; }
            set
            {
                if (Equals(_cmdViewUnderlines, value)) { return; }

                _cmdViewUnderlines = value;
                RaisePropertyChanged(nameof(cmdViewUnderlines));
            }
        }
        public RelayCommand cmdViewOnlyUndOrd
        {
            get { return _cmdViewOnlyUndOrd; }
            set
            {
                if (Equals(_cmdViewOnlyUndOrd, value)) { return; }

                _cmdViewOnlyUndOrd = value;
                RaisePropertyChanged(nameof(cmdViewOnlyUndOrd));
            }
        }
        public RelayCommand cmdBluHistory
        {
            get { return _cmdBluHistory; }
            set
            {
                if (Equals(_cmdBluHistory, value)) { return; }

                _cmdBluHistory = value;
                RaisePropertyChanged(nameof(cmdBluHistory));
            }
        }
        public ICommand cmdCreateSubLine
        {
            get { return _cmdCreateSubLine; }
            set
            {
                if (Equals(_cmdCreateSubLine, value)) { return; }

                _cmdCreateSubLine = value;
                RaisePropertyChanged(nameof(cmdCreateSubLine));
            }
        }
        public ICommand cmdPinBasket
        {
            get { return _cmdPinBasket; }
            set
            {
                if (Equals(_cmdPinBasket, value)) { return; }

                _cmdPinBasket = value;
                RaisePropertyChanged(nameof(cmdPinBasket));
            }
        }
        public ICommand cmdUnPinBasket
        {
            get { return _cmdUnPinBasket; }
            set
            {
                if (Equals(_cmdUnPinBasket, value)) { return; }

                _cmdUnPinBasket = value;
                RaisePropertyChanged(nameof(cmdUnPinBasket));
            }
        }
        public ICommand cmdModifySubLine
        {
            get { return _cmdModifySubLine; }
            set
            {
                if (Equals(_cmdModifySubLine, value)) { return; }

                _cmdModifySubLine = value;
                RaisePropertyChanged(nameof(cmdModifySubLine));
            }
        }
        public RelayCommand cmdReassignULToSelf
        {
            get { return _cmdReassignULToSelf; }
            set
            {
                if (Equals(_cmdReassignULToSelf, value)) { return; }

                _cmdReassignULToSelf = value;
                RaisePropertyChanged(nameof(cmdReassignULToSelf));
            }
        }
        public RelayCommand cmdManualTrades
        {
            get { return _cmdManualTrades; }
            set
            {
                if (Equals(_cmdManualTrades, value)) { return; }

                _cmdManualTrades = value;
                RaisePropertyChanged(nameof(cmdManualTrades));
            }
        }
        public ICommand cmdReassignSubLine
        {
            get { return _cmdReassignSubLine; }
            set
            {
                if (Equals(_cmdReassignSubLine, value)) { return; }

                _cmdReassignSubLine = value;
                RaisePropertyChanged(nameof(cmdReassignSubLine));
            }
        }
        /// <summary>
        /// Written by RefreshTimer with the TIME_FORMAT constant under the invariant culture, so
        /// the text does not vary with the machine's regional settings.
        /// </summary>
        public string LastRefreshTime
        {
            get { return _lastRefreshTime; }
            set
            {
                if (string.Equals(_lastRefreshTime, value, StringComparison.Ordinal))
                    return;

                _lastRefreshTime = value;
                RaisePropertyChanged(nameof(LastRefreshTime));
            }
        }
        public ICommand cmdAcceptReject
        {
            get { return _cmdAcceptReject; }
            set
            {
                if (Equals(_cmdAcceptReject, value)) { return; }

                _cmdAcceptReject = value;
                RaisePropertyChanged(nameof(cmdAcceptReject));
            }
        }
        public ICommand cmdRefreshTimer
        {
            get { return _cmdRefreshTimer; }
            set
            {
                if (Equals(_cmdRefreshTimer, value)) { return; }

                _cmdRefreshTimer = value;
                RaisePropertyChanged(nameof(cmdRefreshTimer));
            }
        }
        public ICommand cmdCancelOrder
        {
            get { return _cmdCancelOrder; }
            set
            {
                if (Equals(_cmdCancelOrder, value)) { return; }

                _cmdCancelOrder = value;
                RaisePropertyChanged(nameof(cmdCancelOrder));
            }
        }
        public ICommand cmdCancelLU
        {
            get { return _cmdCancelLU; }
            set
            {
                if (Equals(_cmdCancelLU, value)) { return; }

                _cmdCancelLU = value;
                RaisePropertyChanged(nameof(cmdCancelLU));
            }
        }

        public RCommand<object> cmdManualFill
        {
            get { return _cmdManualFill; }
            set
            {
                if (Equals(_cmdManualFill, value)) { return; }

                _cmdManualFill = value;
                RaisePropertyChanged(nameof(cmdManualFill));
            }
        }

        public RelayCommand cmdModifyLineUnderline
        {
            get { return _cmdModifyLineUnderline; }
            set
            {
                if (Equals(_cmdModifyLineUnderline, value)) { return; }

                _cmdModifyLineUnderline = value;
                RaisePropertyChanged(nameof(cmdModifyLineUnderline));
            }
        }

        public RelayCommand cmdConvertAlgoToManual
        {
            get { return _cmdConvertAlgoToManual; }
            set
            {
                if (Equals(_cmdConvertAlgoToManual, value)) { return; }

                _cmdConvertAlgoToManual = value;
                RaisePropertyChanged(nameof(cmdConvertAlgoToManual));
            }
        }
        public RelayCommand cmdDeleteButtonEvent
        {
            get { return _cmdDeleteButtonEvent; }
            set
            {
                if (Equals(_cmdDeleteButtonEvent, value)) { return; }

                _cmdDeleteButtonEvent = value;
                RaisePropertyChanged(nameof(cmdDeleteButtonEvent));
            }
        }
        public RelayCommand cmdCancelManualFill
        {
            get { return _cmdCancelManualFill; }
            set
            {
                if (Equals(_cmdCancelManualFill, value)) { return; }

                _cmdCancelManualFill = value;
                RaisePropertyChanged(nameof(cmdCancelManualFill));
            }
        }
        public RelayCommand cmdCancelManualFillLine
        {
            get { return _cmdCancelManualFillLine; }
            set
            {
                if (Equals(_cmdCancelManualFillLine, value)) { return; }

                _cmdCancelManualFillLine = value;
                RaisePropertyChanged(nameof(cmdCancelManualFillLine));
            }
        }
        public RelayCommand cmdModifyLineManualFill
        {
            get { return _cmdModifyLineManualFill; }
            set
            {
                if (Equals(_cmdModifyLineManualFill, value)) { return; }

                _cmdModifyLineManualFill = value;
                RaisePropertyChanged(nameof(cmdModifyLineManualFill));
            }
        }
        public RelayCommand cmdDoneForTheday
        {
            get { return _cmdDoneForTheday; }
            set
            {
                if (Equals(_cmdDoneForTheday, value)) { return; }

                _cmdDoneForTheday = value;
                RaisePropertyChanged(nameof(cmdDoneForTheday));
            }
        }
        public RelayCommand cmdModifyBlu
        {
            get { return _cmdModifyBlu; }
            set
            {
                if (Equals(_cmdModifyBlu, value)) { return; }

                _cmdModifyBlu = value;
                RaisePropertyChanged(nameof(cmdModifyBlu));
            }
        }
        public RelayCommand cmdCancelBlu
        {
            get { return _cmdCancelBlu; }
            set
            {
                if (Equals(_cmdCancelBlu, value)) { return; }

                _cmdCancelBlu = value;
                RaisePropertyChanged(nameof(cmdCancelBlu));
            }
        }
        public RelayCommand cmdToggleSwitch
        {
            get { return _cmdToggleSwitch; }
            set
            {
                if (Equals(_cmdToggleSwitch, value)) { return; }

                _cmdToggleSwitch = value;
                RaisePropertyChanged(nameof(cmdToggleSwitch));
            }
        }
        public RelayCommand cmdLoadManualLineForBakset
        {
            get { return _cmdLoadManualLineForBakset; }
            set
            {
                if (Equals(_cmdLoadManualLineForBakset, value)) { return; }

                _cmdLoadManualLineForBakset = value;
                RaisePropertyChanged(nameof(cmdLoadManualLineForBakset));
            }
        }
        public RelayCommand cmdReassignLineToSelf
        {
            get { return _cmdReassignLineToSelf; }
            set
            {
                if (Equals(_cmdReassignLineToSelf, value)) { return; }

                _cmdReassignLineToSelf = value;
                RaisePropertyChanged(nameof(cmdReassignLineToSelf));
            }
        }
        public RelayCommand cmdReassignLinesFromLB
        {
            get { return _cmdReassignLinesFromLB; }
            set
            {
                if (Equals(_cmdReassignLinesFromLB, value)) { return; }

                _cmdReassignLinesFromLB = value;
                RaisePropertyChanged(nameof(cmdReassignLinesFromLB));
            }
        }
        public RelayCommand cmdReassignToSelf
        {
            get { return _cmdReassignToSelf; }
            set
            {
                if (Equals(_cmdReassignToSelf, value)) { return; }

                _cmdReassignToSelf = value;
                RaisePropertyChanged(nameof(cmdReassignToSelf));
            }
        }
        public RelayCommand cmdReassignLineUnderlineToSelf
        {
            get { return _cmdReassignLineUnderlineToSelf; }
            set
            {
                if (Equals(_cmdReassignLineUnderlineToSelf, value)) { return; }

                _cmdReassignLineUnderlineToSelf = value;
                RaisePropertyChanged(nameof(cmdReassignLineUnderlineToSelf));
            }
        }
        public RelayCommand cmdModifyLine
        {
            get { return _cmdModifyLine; }
            set
            {
                if (Equals(_cmdModifyLine, value)) { return; }

                _cmdModifyLine = value;
                RaisePropertyChanged(nameof(cmdModifyLine));
            }
        }
        public RCommand<object> cmdAcceptRejectFixBasketForSelf
        {
            get { return _cmdAcceptRejectFixBasketForSelf; }
            set
            {
                if (Equals(_cmdAcceptRejectFixBasketForSelf, value)) { return; }

                _cmdAcceptRejectFixBasketForSelf = value;
                RaisePropertyChanged(nameof(cmdAcceptRejectFixBasketForSelf));
            }
        }
        public RCommand<object> cmdModifyPendingFixWO
        {
            get { return _cmdModifyPendingFixWO; }
            set
            {
                if (Equals(_cmdModifyPendingFixWO, value)) { return; }

                _cmdModifyPendingFixWO = value;
                RaisePropertyChanged(nameof(cmdModifyPendingFixWO));
            }
        }
        public RCommand<object> cmdCancelPendingFixWO
        {
            get { return _cmdCancelPendingFixWO; }
            set
            {
                if (Equals(_cmdCancelPendingFixWO, value)) { return; }

                _cmdCancelPendingFixWO = value;
                RaisePropertyChanged(nameof(cmdCancelPendingFixWO));
            }
        }
        public RelayCommand cmdAcceptRejectFixAlgoBasketForSelf
        {
            get { return _cmdAcceptRejectFixAlgoBasketForSelf; }
            set
            {
                if (Equals(_cmdAcceptRejectFixAlgoBasketForSelf, value)) { return; }

                _cmdAcceptRejectFixAlgoBasketForSelf = value;
                RaisePropertyChanged(nameof(cmdAcceptRejectFixAlgoBasketForSelf));
            }
        }
        public RelayCommand cmdModifyPendingFixAlgo
        {
            get { return _cmdModifyPendingFixAlgo; }
            set
            {
                if (Equals(_cmdModifyPendingFixAlgo, value)) { return; }

                _cmdModifyPendingFixAlgo = value;
                RaisePropertyChanged(nameof(cmdModifyPendingFixAlgo));
            }
        }
        public RelayCommand cmdCancelPendingFixAlgo
        {
            get { return _cmdCancelPendingFixAlgo; }
            set
            {
                if (Equals(_cmdCancelPendingFixAlgo, value)) { return; }

                _cmdCancelPendingFixAlgo = value;
                RaisePropertyChanged(nameof(cmdCancelPendingFixAlgo));
            }
        }
        public RelayCommand cmdApplyLineOnlyFilter
        {
            get { return _cmdApplyLineOnlyFilter; }
            set
            {
                if (Equals(_cmdApplyLineOnlyFilter, value)) { return; }

                _cmdApplyLineOnlyFilter = value;
                RaisePropertyChanged(nameof(cmdApplyLineOnlyFilter));
            }
        }
        public RelayCommand cmdApplyLineULFilter
        {
            get { return _cmdApplyLineULFilter; }
            set
            {
                if (Equals(_cmdApplyLineULFilter, value)) { return; }

                _cmdApplyLineULFilter = value;
                RaisePropertyChanged(nameof(cmdApplyLineULFilter));
            }
        }
        public RelayCommand cmdApplyAlgoLineUnderlineFilter
        {
            get { return _cmdApplyAlgoLineUnderlineFilter; }
            set
            {
                if (Equals(_cmdApplyAlgoLineUnderlineFilter, value)) { return; }

                _cmdApplyAlgoLineUnderlineFilter = value;
                RaisePropertyChanged(nameof(cmdApplyAlgoLineUnderlineFilter));
            }
        }
        public RelayCommand cmdClearFilter
        {
            get { return _cmdClearFilter; }
            set
            {
                if (Equals(_cmdClearFilter, value)) { return; }

                _cmdClearFilter = value;
                RaisePropertyChanged(nameof(cmdClearFilter));
            }
        }
        public DelegateCommand<string> cmdBranchoff
        {
            get { return _cmdBranchoff; }
            set
            {
                if (Equals(_cmdBranchoff, value)) { return; }

                _cmdBranchoff = value;
                RaisePropertyChanged(nameof(cmdBranchoff));
            }
        }
        public RCommand<object> cmdBrnOfAlgo
        {
            get { return _cmdBrnOfAlgo; }
            set
            {
                if (Equals(_cmdBrnOfAlgo, value)) { return; }

                _cmdBrnOfAlgo = value;
                RaisePropertyChanged(nameof(cmdBrnOfAlgo));
            }
        }
        public RelayCommand cmdBrnOfManual
        {
            get { return _cmdBrnOfManual; }
            set
            {
                if (Equals(_cmdBrnOfManual, value)) { return; }

                _cmdBrnOfManual = value;
                RaisePropertyChanged(nameof(cmdBrnOfManual));
            }
        }
        public RelayCommand cmdUserCustomize
        {
            get { return _cmdUserCustomize; }
            set
            {
                if (Equals(_cmdUserCustomize, value)) { return; }

                _cmdUserCustomize = value;
                RaisePropertyChanged(nameof(cmdUserCustomize));
            }
        }
        /// <summary>
        /// One of three filter flags, with IsLineUnderlineFilterSet and
        /// IsAlgLineUnderlinefilterSet. The toggles clear all filters before applying one, which
        /// keeps at most one flag true, and ClearAllLineUnderlineFilters depends on that.
        /// </summary>
        private bool _isLineFilterSet;
        public bool IsLineFilterSet
        {
            get { return _isLineFilterSet; }
            set
            {
                if (IsLineFilterSet == value) { return; }

                _isLineFilterSet = value;
                RaisePropertyChanged(nameof(IsLineFilterSet));
            }
        }
        private bool _bShowWorkingLines;
        public bool bShowWorkingLines
        {
            get { return _bShowWorkingLines; }
            set
            {
                if (bShowWorkingLines == value) { return; }

                _bShowWorkingLines = value;
                RaisePropertyChanged(nameof(bShowWorkingLines));
            }
        }
        private bool _bShowworkingLinesChecked;
        public bool bShowworkingLinesChecked
        {
            get { return _bShowworkingLinesChecked; }
            set
            {
                if (bShowworkingLinesChecked == value) { return; }

                _bShowworkingLinesChecked = value;
                RaisePropertyChanged(nameof(bShowworkingLinesChecked));
            }
        }
        private bool _isLineUnderlineFilterSet;
        public bool IsLineUnderlineFilterSet
        {
            get { return _isLineUnderlineFilterSet; }
            set
            {
                if (IsLineUnderlineFilterSet == value) { return; }

                _isLineUnderlineFilterSet = value;
                RaisePropertyChanged(nameof(IsLineUnderlineFilterSet));
            }
        }
        private bool _isAlgLineUnderlinefilterSet;
        public bool IsAlgLineUnderlinefilterSet
        {
            get { return _isAlgLineUnderlinefilterSet; }
            set
            {
                if (IsAlgLineUnderlinefilterSet == value) { return; }

                _isAlgLineUnderlinefilterSet = value;
                RaisePropertyChanged(nameof(IsAlgLineUnderlinefilterSet));
            }
        }
        public RelayCommand cmdBluSummary
        {
            get { return _cmdBluSummary; }
            set
            {
                if (Equals(_cmdBluSummary, value)) { return; }

                _cmdBluSummary = value;
                RaisePropertyChanged(nameof(cmdBluSummary));
            }
        }
        public RCommand<object> cmdScripAlert
        {
            get { return _cmdScripAlert; }
            set
            {
                if (Equals(_cmdScripAlert, value)) { return; }

                _cmdScripAlert = value;
                RaisePropertyChanged(nameof(cmdScripAlert));
            }
        }

        public RCommand<object> cmdBluScripAlert
        {
            get { return _cmdBluScripAlert; }
            set
            {
                if (Equals(_cmdBluScripAlert, value)) { return; }

                _cmdBluScripAlert = value;
                RaisePropertyChanged(nameof(cmdBluScripAlert));
            }
        }
        public RCommand<object> cmdMultiModifyPrice
        {
            get { return _cmdMultiModifyPrice; }
            set
            {
                if (Equals(_cmdMultiModifyPrice, value)) { return; }

                _cmdMultiModifyPrice = value;
                RaisePropertyChanged(nameof(cmdMultiModifyPrice));
            }
        }
        public RCommand<object> cmdMultiModifyPriceBluFromLB
        {
            get { return _cmdMultiModifyPriceBluFromLB; }
            set
            {
                if (Equals(_cmdMultiModifyPriceBluFromLB, value)) { return; }

                _cmdMultiModifyPriceBluFromLB = value;
                RaisePropertyChanged(nameof(cmdMultiModifyPriceBluFromLB));
            }
        }
        /// <summary>
        /// Set true in the constructor when the user's enabled segments contain UnsolModify.
        /// Nothing in this class sets it back to false.
        /// </summary>
        private bool _allowUnsolModify;
        public bool AllowUnsolModify
        {
            get { return _allowUnsolModify; }
            set
            {
                if (AllowUnsolModify == value) { return; }

                _allowUnsolModify = value;
                RaisePropertyChanged(nameof(AllowUnsolModify));
            }
        }
        private int _isGlobalPause;
        public int IsGlobalPause
        {
            get { return _isGlobalPause; }
            set
            {
                if (IsGlobalPause == value) { return; }

                _isGlobalPause = value;
                RaisePropertyChanged(nameof(IsGlobalPause));
            }
        }
        public RCommand<object> cmdAcknowledge
        {
            get { return _cmdAcknowledge; }
            set
            {
                if (Equals(_cmdAcknowledge, value)) { return; }

                _cmdAcknowledge = value;
                RaisePropertyChanged(nameof(cmdAcknowledge));
            }
        }
        private RelayCommand _cmdHold;
        public RelayCommand cmdHold
        {
            get { return _cmdHold; }
            set
            {
                if (Equals(_cmdHold, value)) { return; }

                _cmdHold = value;
                RaisePropertyChanged(nameof(cmdHold));
            }
        }
        private RelayCommand _cmdUnhold;
        public RelayCommand cmdUnhold
        {
            get { return _cmdUnhold; }
            set
            {
                if (Equals(_cmdUnhold, value)) { return; }

                _cmdUnhold = value;
                RaisePropertyChanged(nameof(cmdUnhold));
            }
        }
        private RelayCommand _cmdHoldUnholdShortcut;
        public RelayCommand cmdHoldUnholdShortcut
        {
            get { return _cmdHoldUnholdShortcut; }
            set
            {
                if (Equals(_cmdHoldUnholdShortcut, value)) { return; }

                _cmdHoldUnholdShortcut = value;
                RaisePropertyChanged(nameof(cmdHoldUnholdShortcut));
            }
        }
        private RelayCommand _cmdAggregatedBluFills;
        public RelayCommand cmdAggregatedBluFills
        {
            get { return _cmdAggregatedBluFills; }
            set
            {
                if (Equals(_cmdAggregatedBluFills, value)) { return; }

                _cmdAggregatedBluFills = value;
                RaisePropertyChanged(nameof(cmdAggregatedBluFills));
            }
        }
        private RCommand<object> _cmdVWAPStatistics;
        public RCommand<object> cmdVWAPStatistics
        {
            get { return _cmdVWAPStatistics; }
            set
            {
                if (Equals(_cmdVWAPStatistics, value)) { return; }

                _cmdVWAPStatistics = value;
                RaisePropertyChanged(nameof(cmdVWAPStatistics));
            }
        }
        private RelayCommand _cmdReassignBasket;
        public RelayCommand cmdReassignBasket
        {
            get { return _cmdReassignBasket; }
            set
            {
                if (Equals(_cmdReassignBasket, value)) { return; }

                _cmdReassignBasket = value;
                RaisePropertyChanged(nameof(cmdReassignBasket));
            }
        }
        string _globalPauseTooltip = "GlobalPauseTooltip";
        public string GlobalPauseTooltip
        {
            get { return _globalPauseTooltip; }
            set
            {
                if (string.Equals(_globalPauseTooltip, value, StringComparison.Ordinal))
                    return;

                _globalPauseTooltip = value;
                RaisePropertyChanged(nameof(GlobalPauseTooltip));
            }
        }

        /// <summary>
        /// Single-row staging from SelectedItem. The overload below takes a parameter and stages
        /// the whole multi-selection instead.
        /// </summary>
        private void AddLineToStaging()
        {
            NorenStores.bluActions.AddOrUpdateLinesToStaging(SelectedItem);
        }
        private void AddLineToStaging(object parameter)
        {
            // A null collection stops here, but an empty one is still passed on to
            // AddOrUpdateLinesToStaging.
            if (SelectedItems == null) return;
            // The command parameter's text is turned into an int through
            // GeneralConvertor.GetIntValue. Without a parameter the index is -1.
            int iAlgoInd = parameter != null ? GeneralConvertor.GetIntValue(parameter.ToString()) : -1;
            NorenStores.bluActions.AddOrUpdateLinesToStaging(SelectedItems, iAlgoInd);
        }

        /// <summary>
        /// Hands the multi-selection to the window opener under the book reassign-algo command
        /// name. No empty check is made here.
        /// </summary>
        private void ReassignLinesToAlgo(object parameter)
        {
            NorenStores.uft_GCommands.OpenWindow(Constants.BOOKREASSIGNALGOCOMMAND, SelectedItems);
        }

        private void CustomizeBasketGroup(object parameter)
        {
            // The selection is wrapped as the only element of an object array for the custom
            // basket group window.
            NorenStores.uft_GCommands.OpenWindow(BrineLor.CustomBasketGroup, new object[] { SelectedItems });
        }

        private void AddLinesToStg(object parameter)
        {
            NorenStores.bluActions.AddOrUpdateLinesToStg(SelectedItems);
        }

        /// <summary>
        /// Resume and pause forward the multi-selection unchanged to the blu store, with no check
        /// in this class.
        /// </summary>
        private void ResumeLines(object parameter)
        {
            NorenStores.bluStore.ResumeLines(SelectedItems);
        }

        private void PauseLines(object parameter)
        {
            NorenStores.bluStore.PauseLines(SelectedItems);
        }

        /// <summary>
        /// A selected row under Tea is sent alone to staging with false and returns. Otherwise the
        /// grid's selected rows are staged, not SelectedItems, and an error box is shown when none
        /// of them is a LineBookItem.
        /// </summary>
        private void AddLineToAlgoFromlineBook()
        {
            if (SelectedItem != null)
            {
                if (SelectedItem.bIsUnderTea == true)
                {
                    NorenStores.bluActions.AddOrUpdateLinesToStaging(SelectedItem, false);
                    return;
                }
            }
            List<LineBookItem> lines = new List<LineBookItem>();
            // Reads the grid directly, so LineBookView must already be set through SetView, or
            // this line throws.
            IList<GridRowInfo> selectedItems = LineBookView.lineTableView.GetSelectedRows();
            if (selectedItems == null || selectedItems.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, AppResources.HeaderMessage, AppResources.NoLinesForAlgoText, MilaBex.NorenConstants.IconType.Error);
                return;
            }
            foreach (GridRowInfo item in selectedItems)
            {
                // Entries whose Row is not a LineBookItem are skipped, so the list can end up
                // empty even when rows were selected.
                LineBookItem selectedRow = item.Row as LineBookItem;
                if (selectedRow == null)
                {
                    continue;
                }

                lines.Add(selectedRow);
            }

            // Catches the case where rows were selected but none was a LineBookItem, and shows the
            // same message as an empty selection.
            if (lines.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, AppResources.HeaderMessage, AppResources.NoLinesForAlgoText, MilaBex.NorenConstants.IconType.Error);
                return;
            }

            NorenStores.bluActions.AddOrUpdateLinesToStaging(lines);
        }
        /// <summary>
        /// Tan is tested before Tea. A Tan row needs AssignStg rights and goes to algo staging, a
        /// Tea row needs EditAlgoParams and goes to staging with true, and a row with neither flag
        /// does nothing. When rights are refused, the method returns without a message of its own.
        /// </summary>
        private void AddLineToAlgoSingleLine()
        {
            if (SelectedItem == null)
            {
                return;
            }
            if (SelectedItem.bIsUnderTan == true)
            {
                if (!UFT_Helper.TranAllowed(UFT_Enums.TransType.AssignStg)) return;
                NorenStores.bluActions.AddOrUpdateLinesToAlgoStg(SelectedItem);
            }
            else if (SelectedItem.bIsUnderTea == true)
            {
                if (!UFT_Helper.TranAllowed(UFT_Enums.TransType.EditAlgoParams)) return;
                NorenStores.bluActions.AddOrUpdateLinesToStaging(SelectedItem, true);
            }
        }

        /// <summary>
        /// Only Tea rows with EditAlgoParams rights are sent from the algo lane back to staging.
        /// Other rows are ignored.
        /// </summary>
        private void ModifyAlgoToStg()
        {
            if (SelectedItem == null)
            {
                return;
            }
            if (SelectedItem.bIsUnderTea == true)
            {
                if (!UFT_Helper.TranAllowed(UFT_Enums.TransType.EditAlgoParams)) return;
                NorenStores.bluActions.AddOrUpdateLineToStgFromAlgoLane(SelectedItem);
            }
        }

        /// <summary>
        /// Rebuilt as a fresh list on each run of ReassignLinesToUser or
        /// ReassignLineUnderlinesToUser. It holds the rows that passed validation in the last run.
        /// </summary>
        public List<LineBookItem> UnderLinesToReassign
        {
            get { return _underLinesToReassign; }
            set
            {
                if (Equals(_underLinesToReassign, value)) { return; }

                _underLinesToReassign = value;
                RaisePropertyChanged(nameof(UnderLinesToReassign));
            }
        }
        public ObservableCollection<LineBookItem> SelectedItems
        {
            get { return _selectedItems; }
            set
            {
                if (Equals(_selectedItems, value)) { return; }

                _selectedItems = value;
                RaisePropertyChanged(nameof(SelectedItems));
            }
        }

        /// <summary>
        /// Returns the list built by the last reassign run. Before any run it returns null.
        /// </summary>
        public List<LineBookItem> GetLinesTiReassign()
        {
            return UnderLinesToReassign;
        }
        /// <summary>
        /// A local acknowledgement: each selected row with a triggered blu alert has the flag
        /// cleared and one log line written. No request is sent from here, and untriggered rows
        /// pass silently.
        /// </summary>
        public void AcknowledgeLine(object obj)
        {
            if (SelectedItems == null || SelectedItems.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, AppResources.HeaderMessage, AppResources.NoRowsAcknowlegded, MilaBex.NorenConstants.IconType.Error);
                return;
            }
            foreach (LineBookItem item in SelectedItems)
            {
                if (item != null)
                {
                    if (item.IsBluAlertTriggered)
                    {
                        item.IsBluAlertTriggered = false;

                        // Line-level rows log basket and line numbers. Sub-line rows add the
                        // sub-line id after the sub-line label.
                        if (string.IsNullOrEmpty(item.SubLineOrdId))
                        {
                            UFT_Helper.ShowLogMessage(AppResources.TooltipContentHdrForLineAcknowledge + item.BasketOrdId + AppResources.MsgAcknowledgedinBlotter + item.LineOrdId, string.Empty, MilaBex.NorenConstants.LogMsgType.Application);
                        }
                        else
                        {
                            UFT_Helper.ShowLogMessage($"{AppResources.TooltipContentHdrForLineAcknowledge}{item.BasketOrdId}{AppResources.MsgAcknowledgedinBlotter}{item.LineOrdId}{AppResources.MsgSubLine}{item.SubLineOrdId}", string.Empty, MilaBex.NorenConstants.LogMsgType.Application);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Manual fill works only on line-level rows. A sub-line row gets an information box
        /// instead.
        /// </summary>
        public void ManualFill(object obj)
        {
            if (SelectedItem == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(SelectedItem.SubLineOrdId))
            {
                ManualFillLine();
            }
            else
            {
                UFT_Helper.ShowMessageBox(null, AppResources.HeaderInformation, AppResources.MsgManualFillSubline, MilaBex.NorenConstants.IconType.Information);
            }
        }
        public void ManualFillLine()
        {
            if (SelectedItem == null)
            {
                return;
            }
            // Validated with the lock flag set. A failed check returns without any message from
            // this method.
            if (!DataValidator.ValidatForCancel(SelectedItem, isLock: true))
            {
                return;
            }
            // Cash segment lines open a separate manual fill window command. Every other segment
            // uses the general one.
            if (SelectedItem.ExchSeg == MilaBex.Constants.CASH_STR)
            {
                NorenStores.uft_GCommands.OpenWindow("BookManualFillCashSegCommand", SelectedItem);
            }
            else
            {
                NorenStores.uft_GCommands.OpenWindow("BookManualFillCommand", SelectedItem);
            }
        }
        /// <summary>
        /// A selected row blocks the upload silently when it allows algo operations, is one of the
        /// three algo basket kinds, or is a UI row with NOE OLD. With no selection at all, the
        /// upload goes ahead.
        /// </summary>
        public void UploadManualFile(object obj)
        {
            if (SelectedItem != null)
            {
                if (SelectedItem.bAllowAlgoOperation == true || SelectedItem.BasketLogic == MilaBex.Constants.ALGOBSKT_STR || SelectedItem.BasketLogic == MilaBex.Constants.ALGOLINE_STR || SelectedItem.BasketLogic == MilaBex.Constants.ALGOSUBLINE_STR || (SelectedItem.BasketLogic == MilaBex.Constants.UI_STR && SelectedItem.NOE == MilaBex.Constants.OLD_STR))
                {
                    return;
                }
            }
            NorenStores.bluActions.UploadMcxOrders();
        }
        /// <summary>
        /// Routes on placed quantity. For example, PlacedQty 5 cancels the row's live orders, while
        /// 0 converts the grid selection to manual through ConvertAlgoToManual.
        /// </summary>
        public void CancelOrder()
        {
            if (SelectedItem == null)
            {
                return;
            }
            if (SelectedItem.PlacedQty > 0)
            {
                CancelLineOrder();
                return;
            }
            ConvertAlgoToManual();
        }
        /// <summary>
        /// Cancels the live orders under the selected line or sub-line. Pending underlines (Tea
        /// without NoDepStg) and held rows are refused, and VWAP or TWAP rows go to
        /// ManageAlgoOrder. Otherwise the orders under the row are gathered from OrdersStore,
        /// checked one by one, confirmed by the user, and cancelled with one request per order.
        /// </summary>
        public void CancelLineOrder()
        {
            string basketNumber;
            List<string> uIOrderNumList;
            OmsProtos.CancelOrderParams data;
            string uiheader;
            string message = string.Empty;
            uiheader = string.Empty;
            uIOrderNumList = new List<string>();

            if (SelectedItem == null)
            {
                return;
            }
            if (SelectedItem.bIsUnderTea && SelectedItem.bIsNoDepStg == false)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, AppResources.HeaderMessage, AppResources.MsgNotAllowedForPendingUnderline, MilaBex.NorenConstants.IconType.Error);
                return;
            }
            if (SelectedItem.HoldOnCall)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, AppResources.HeaderMessage, AppResources.MsgNotAllowedForHoldState, MilaBex.NorenConstants.IconType.Error);
                return;
            }

            // VWAP and TWAP price types go to the blu store's algo order handling and never reach
            // the per-order cancel below.
            if (SelectedItem.PriceType == MilaBex.Constants.suPVWAP || SelectedItem.PriceType == MilaBex.Constants.suPTWAP)
            {
                NorenStores.bluStore.ManageAlgoOrder(SelectedItem);
                return;
            }

            foreach (OrderBookItem item in OrdersStore.UFTHelper(SelectedItem.BasketOrdId, SelectedItem.LineOrdId, SelectedItem.SubLineOrdId))
            {
                // A null entry ends the method at once, before any confirmation is asked or any
                // cancel request is sent.
                if (item == null)
                {
                    return;
                }
                // Only orders that pass the cancel check with isChangingStatus set are collected.
                // Rejected orders are dropped without a message here.
                if (DataValidator.ValidatForCancel(item, ref message, isLock: false, isChangingStatus: true))
                {
                    uIOrderNumList.Add(item.OrderNum);
                }
            }
            if (string.IsNullOrEmpty(SelectedItem.SubLineOrdId))
            {
                basketNumber = SelectedItem.BasketOrdId + FeildLiterals.express.LOB_STR + SelectedItem.LineOrdId;
                uiheader = AppResources.MsgSubLineOrder + basketNumber;
            }
            else
            {
                basketNumber = SelectedItem.BasketOrdId + FeildLiterals.express.LOB_STR + SelectedItem.LineOrdId + FeildLiterals.express.LOB_STR + SelectedItem.SubLineOrdId;
                uiheader = AppResources.MsgSubLineOrder + basketNumber;
            }
            if (uIOrderNumList.Count != 0)
            {
                // A result of 1 means yes. Any other answer aborts before a request is sent.
                if (UFT_Helper.ShowMessageBox(App.MainWindow, AppResources.HeaderConfirmation, uiheader, MilaBex.NorenConstants.MsgBoxButtons.YesNo, MilaBex.NorenConstants.IconType.Question) != 1)
                {
                    return;
                }
            }
            else
            {
                // When no order under the row passed the check, an error naming the basket label
                // ends the method without a prompt.
                UFT_Helper.ShowMessageBox(App.MainWindow, AppResources.HeaderMessage, AppResources.MsgNoPendingOrdersFound + basketNumber, MilaBex.NorenConstants.IconType.Error);
                return;
            }
            // Tells the broker whether this cancel is one of several. For example, two collected
            // orders send two requests, each with true.
            bool multiOrders = uIOrderNumList.Count > 1;
            foreach (string orderNum in uIOrderNumList)
            {
                data = new OmsProtos.CancelOrderParams();
                // The stored order number text is turned into the ulong the cancel message needs.
                data.NorenOrdNum = UFT_Convertor.GetULongValue(orderNum);
                data.OrdSrc = MilaBex.Constants.UI_STR;
                data.SrcUserId = NorenStores.userData.LoggedInUser;
                NorenStores.norenBroker.CancelOrder(data, multiOrders, string.Empty);
            }
            // The confirmation box uses the basket label as its title. The same label is logged
            // next.
            UFT_Helper.ShowMessageBox(App.MainWindow, basketNumber, AppResources.MsgCancelOrderSent, MilaBex.NorenConstants.IconType.Information);
            UFT_Helper.ShowLogMessage($"{AppResources.MsgCancelOrderLBC}{basketNumber}", string.Empty, MilaBex.NorenConstants.LogMsgType.Application);
        }
        /// <summary>
        /// Stamps LastRefreshTime, sends the timed line-user request tagged with the ASCII bytes of
        /// the free-slot timer id, and marks bTimerReqSent. RefreshLineBook sends the non-timed
        /// request instead and leaves the timestamp alone.
        /// </summary>
        public void RefreshTimer()
        {
            LastRefreshTime = DateTime.Now.ToString(MilaBex.Constants.TIME_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
            BluReqBroker.BluGetLineUserDetailsOnTimer(NorenStores.NorenBlu_Handler.FHandle_Blu_LineOpenOrders_Request, null, Encoding.ASCII.GetBytes(MilaBex.Constants.FREESLOT_TIMER_ID_STR), NorenStores.userData.LoggedInUser);
            bTimerReqSent = true;
        }

        /// <summary>
        /// Forwards the lock flag to bluActions. The parameterless overload below is the one the
        /// manual-fill cancel paths use.
        /// </summary>
        public void RejectLine(bool isLock)
        {
            NorenStores.bluActions.RejectLine(SelectedItem, isLock);
        }
        public void RejectLine()
        {
            NorenStores.bluActions.RejectLine(SelectedItem);
        }

        /// <summary>
        /// Opens the line reassign window with false and true after ValidateForAddLine passes.
        /// CreateSubLine opens the same command with false and false.
        /// </summary>
        public void PlaceNewLine()
        {
            if (SelectedItem == null)
            {
                return;
            }
            string message = string.Empty;
            if (!DataValidator.ValidateForAddLine(SelectedItem, ref message, true))
            {
                return;
            }
            NorenStores.uft_GCommands.OpenWindow("BookLineReassignUserCommand", SelectedItem, false, true);
        }

        /// <summary>
        /// Calls AddLinePro through the store's shared openLineBookViewModel, passing this
        /// instance's SelectedItem with block placement off.
        /// </summary>
        public void PlaceNewLineProcess()
        {
            NorenStores.openLineBookViewModel.AddLinePro(SelectedItem, false);
        }

        /// <summary>
        /// Same route as PlaceNewLineProcess, but with the default block placement, so the window
        /// opens in block mode.
        /// </summary>
        public void PlaceBlockLine()
        {
            NorenStores.openLineBookViewModel.AddLinePro(SelectedItem);
        }

        /// <summary>
        /// Must run before any handler that reads LineBookView. Most of them dereference it without
        /// a null check.
        /// </summary>
        public void SetView(OpenLineBook view)
        {
            LineBookView = view;
        }

        /// <summary>
        /// Gathers the grid rows that pass ValidateForAddLine into UnderLinesToReassign and opens
        /// the reassign window without passing the list. The window is left to read it later, for
        /// example through GetLinesTiReassign.
        /// </summary>
        public void ReassignLinesToUser()
        {
            UnderLinesToReassign = new List<LineBookItem>();
            IList<GridRowInfo> selectedItems = LineBookView.lineTableView.GetSelectedRows();
            string uiheader = string.Empty;

            if (selectedItems == null || selectedItems.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, AppResources.HeaderMessage, AppResources.NoLinesForReassignText, MilaBex.NorenConstants.IconType.Error);
                return;
            }

            foreach (GridRowInfo item in selectedItems)
            {
                LineBookItem selectedRow = item.Row as LineBookItem;
                // Skips rows whose SubLineOrdId is null. An empty string passes this test and
                // reaches validation.
                if (selectedRow == null || selectedRow.SubLineOrdId == null)
                {
                    continue;
                }

                // The validator writes its reason into uiheader. Only the last reason is kept, and
                // it is shown only when exactly one row was selected.
                if (DataValidator.ValidateForAddLine(selectedRow, ref uiheader, false, false))
                {
                    UnderLinesToReassign.Add(selectedRow);
                }
            }


            // With one selected row the user sees that row's own rejection reason. With several, a
            // generic message is shown because the reasons were not kept.
            if (UnderLinesToReassign.Count == 0)
            {
                if (selectedItems.Count == 1)
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, AppResources.HeaderMessage, uiheader, MilaBex.NorenConstants.IconType.Error);
                }
                else
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, AppResources.HeaderMessage, AppResources.NoValidLinesForReassign, MilaBex.NorenConstants.IconType.Error);
                }
                return;
            }
            if (UnderLinesToReassign.Count > 0)
            {
                NorenStores.uft_GCommands.OpenWindow(BrineLor.Reassignlinesheader, false, true);
            }

        }

        /// <summary>
        /// Like ReassignLinesToUser, but rows must also allow algo operations and the validator
        /// runs with its last flag true. The valid rows go straight to the algo lane instead of a
        /// window.
        /// </summary>
        public void ReassignLineUnderlinesToUser()
        {
            UnderLinesToReassign = new List<LineBookItem>();
            IList<GridRowInfo> selectedItems = LineBookView.lineTableView.GetSelectedRows();
            string uiheader = string.Empty;

            if (selectedItems == null || selectedItems.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, AppResources.HeaderMessage, AppResources.NoUnderlinesForReassignText, MilaBex.NorenConstants.IconType.Error);
                return;
            }

            foreach (GridRowInfo item in selectedItems)
            {
                LineBookItem selectedRow = item.Row as LineBookItem;
                if (selectedRow == null || selectedRow.SubLineOrdId == null || selectedRow.bAllowAlgoOperation == false)
                {
                    continue;
                }

                if (DataValidator.ValidateForAddLine(selectedRow, ref uiheader, false, true))
                {
                    UnderLinesToReassign.Add(selectedRow);
                }
            }


            if (UnderLinesToReassign.Count == 0)
            {
                if (selectedItems.Count == 1)
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, AppResources.HeaderMessage, uiheader, MilaBex.NorenConstants.IconType.Error);
                }
                else
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, AppResources.HeaderMessage, AppResources.NoValidLinesForReassign, MilaBex.NorenConstants.IconType.Error);
                }
                return;
            }
            if (UnderLinesToReassign.Count > 0)
            {
                NorenStores.bluActions.AddOrUpdateLinesToAlgoLane(UnderLinesToReassign);
            }
        }

        /// <summary>
        /// Collects the grid's selected sub-line rows that pass ValidateForConvertAlogToManual,
        /// confirms, and gives them to AssignSubLineOwner. The create-sub-line window is created
        /// first if it does not exist yet.
        /// </summary>
        public void ConvertAlgoToManual()
        {
            List<LineBookItem> lstToConvert = new List<LineBookItem>();
            IList<GridRowInfo> selectedItems = LineBookView.lineTableView.GetSelectedRows();
            LineBookItem modItem;
            string title;
            string logmessage = string.Empty;
            title = string.Empty;
            if (selectedItems == null || selectedItems.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, AppResources.HeaderMessage, AppResources.MsgNoLinesAvilable, MilaBex.NorenConstants.IconType.Error);
                return;
            }
            if (NorenStores.NorenWindows.bluCreateSubLineWindow == null)
            {
                NorenStores.NorenWindows.bluCreateSubLineWindow = new BluCreateSubLineWindow();
            }

            foreach (GridRowInfo item in selectedItems)
            {
                modItem = item.Row as LineBookItem;
                // As with reassign, only a null SubLineOrdId is skipped. An empty id still reaches
                // validation.
                if (modItem == null || modItem.SubLineOrdId == null)
                {
                    continue;
                }
                if (DataValidator.ValidateForConvertAlogToManual(modItem, ref logmessage, false, false))
                {
                    lstToConvert.Add(modItem);
                }
            }
            if (lstToConvert.Count == 0)
            {
                if (selectedItems.Count == 1)
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, AppResources.HeaderMessage, logmessage, MilaBex.NorenConstants.IconType.Error);
                    return;
                }
                UFT_Helper.ShowMessageBox(App.MainWindow, AppResources.HeaderMessage, AppResources.MsgConvertonlyManualAlgoSubLine, MilaBex.NorenConstants.IconType.Error);
                return;
            }

            // One row names its sub-line id in the prompt, and several rows get the generic
            // multi-convert title.
            if (lstToConvert.Count == 1)
            {
                title = AppResources.MsgConvertingManual + lstToConvert[0].SubLineOrdId + AppResources.MsgSubLines;
            }
            else
            {
                title = $"{AppResources.TitleConvertToMultpileManual}";
            }

            if (UFT_Helper.ShowMessageBox(App.MainWindow, AppResources.HeaderConfirmation, title, MilaBex.NorenConstants.MsgBoxButtons.YesNo, MilaBex.NorenConstants.IconType.Question) != 1)
            {
                return;
            }

            NorenStores.bluStore.AssignSubLineOwner(lstToConvert);
        }

        public void ModifyLine()
        {
            // As the blu book's modify-line command: a modifiable line opens the line window in
            // modify mode (true, false).
            string message = string.Empty;
            // A null selection or a failed CanModifyLine check returns without any message from
            // this method.
            if (SelectedItem == null || !DataValidator.CanModifyLine(SelectedItem, ref message, true, true))
                return;
            NorenStores.uft_GCommands.OpenWindow(BrineLor.MODFLStr, new object[] { SelectedItem, true, false });
        }

        /// <summary>
        /// As the blu book's place-line command: an allocatable line opens the order entry on the
        /// line's side (NFO lines through the four-argument form).
        /// </summary>
        public void PlaceLine(object parameter)
        {
            // Placement needs a selection that passes CanAllocateLine with these flags. Otherwise
            // the method returns silently.
            if (SelectedItem == null || !DataValidator.CanAllocateLine(SelectedItem, true, true, false, false, false))
                return;
            bool isBuy = MilaBex.UFT_Convertor.IsBuyTransaction(SelectedItem.TransType);
            // ExchSeg is compared with the NFO enum member's name as text. Matching lines use the
            // four-argument InvokeOrderPage1_BLU form.
            if (SelectedItem.ExchSeg == MilaBex.NorenConstants.Exchange.NFO.ToString())
                UFT_Invoker.InvokeOrderPage1_BLU(SelectedItem, isBuy, false, false);
            else
                UFT_Invoker.InvokeOrderPage1_BLU(SelectedItem, isBuy, false);
        }

        /// <summary>
        /// ToList copies the current selection, so the placement window keeps its own list whatever
        /// happens to the grid selection afterwards.
        /// </summary>
        public void PlaceLinePro(object parameter)
        {
            ShowPlaceLinePro(new object[] { SelectedItems.ToList() });
        }

        public void PlaceBlockLines(object parameter)
        {
            ShowPlaceLinePro(new object[] { SelectedItems.ToList(), true });
        }

        /// <summary>
        /// The multi-line placement window takes the lines as its first argument; a second one
        /// puts it in block placement. It opens only when it accepts the lines.
        /// </summary>
        private static void ShowPlaceLinePro(object[] args)
        {
            // A new window is built for each call. It is shown only if BeforeInvokeWindow accepts
            // the same argument array, and otherwise it is dropped.
            PlacelineProWin placeWindow = new PlacelineProWin();
            if (placeWindow.BeforeInvokeWindow(args))
            {
                UFT_Invoker.InvokeWindow(placeWindow, false, args);
            }
        }

        /// <summary>
        /// The multi-line placement window on one line, in block placement unless isBlock is
        /// false.
        /// </summary>
        public void AddLinePro(LineBookItem line, bool isBlock = true)
        {
            if (line == null)
            {
                return;
            }
            List<LineBookItem> lines = new List<LineBookItem> { line };
            // Builds the same argument shapes as PlaceLinePro and PlaceBlockLines, but around a
            // one-element list.
            ShowPlaceLinePro(isBlock ? new object[] { lines, true } : new object[] { lines });
        }

        public void PlaceBlockOrder(object parameter)
        {
            // SelectedItem is not checked here. With no selection, null is passed both as the line
            // and, through ?., as the transaction type.
            UFT_Invoker.InvokeBLOrderPage(SelectedItem, MilaBex.UFT_Convertor.IsBuyTransaction(SelectedItem?.TransType, true));
        }

        /// <summary>
        /// A branch-off row goes to the manual branch-off path. A row that already has a sub-line
        /// id is ignored. Otherwise ValidateForAddSubLine must pass before the reassign window
        /// opens in sub-line mode with false and false.
        /// </summary>
        public void CreateSubLine()
        {
            if (SelectedItem == null)
            {
                return;
            }
            if (SelectedItem.IsBranchOffInd)
            {
                AddOrUpdateLineBranchoff(Constants.LINE_MANUAL_STR);
                return;
            }
            if (!string.IsNullOrEmpty(SelectedItem.SubLineOrdId))
            {
                return;
            }
            if (!DataValidator.ValidateForAddSubLine(SelectedItem, true, false, false))
            {
                return;
            }
            NorenStores.uft_GCommands.OpenWindow("BookLineReassignUserCommand", SelectedItem, false, false);
        }

        /// <summary>
        /// Adds SelectedItem as it stands. Each call adds one more entry, so pinning a row twice
        /// lists it twice, and Remove in UnPinBasket takes out one entry per call.
        /// </summary>
        public void PinBasket()
        {
            FixedTopRows.Add(SelectedItem);
        }

        public void UnPinBasket()
        {
            FixedTopRows.Remove(SelectedItem);
        }

        /// <summary>
        /// Creates the shared accept-reject view model on first use. A row with any SubLineStatus
        /// is handled as a sub-line, and the rest as a line.
        /// </summary>
        public void AcceptReject()
        {
            if (SelectedItem == null)
            {
                return;
            }
            if (NorenStores.acceptRejectViewModel == null)
            {
                NorenStores.acceptRejectViewModel = new AcceptRejectViewModel();
            }
            if (SelectedItem.SubLineStatus != null)
            {
                NorenStores.acceptRejectViewModel.AcceptRejectLine(OrderInfo.SubLine, SelectedItem);
                return;
            }
            NorenStores.acceptRejectViewModel.AcceptRejectLine(OrderInfo.Line, SelectedItem);
        }

        /// <summary>
        /// The fix-basket accept, modify and cancel handlers each create their shared view model on
        /// first use before calling it. The command parameter is not read.
        /// </summary>
        public void AcceptRejectFixBasketForSelf(object parameter)
        {
            if (NorenStores.acceptRejectViewModel == null)
            {
                NorenStores.acceptRejectViewModel = new AcceptRejectViewModel();
            }
            NorenStores.acceptRejectViewModel.AcceptRejectBookBlu(OrderInfo.Blu);
        }

        public void ModifyPendingFixWO(object parameter)
        {
            if (NorenStores.modifyAcceptRejectViewModel == null)
            {
                NorenStores.modifyAcceptRejectViewModel = new ModifyAcceptRejectViewModel();
            }
            NorenStores.modifyAcceptRejectViewModel.ShowWorkingOrders();
        }

        public void CancelPendingFixWO(object parameter)
        {
            if (NorenStores.acceptRejectViewModel == null)
            {
                NorenStores.acceptRejectViewModel = new AcceptRejectViewModel();
            }
            NorenStores.acceptRejectViewModel.AcceptRejectBookCancelBlu(OrderInfo.CancelBlu);
        }

        /// <summary>
        /// Same call as AcceptRejectFixBasketForSelf, with OrderInfo.Blu.
        /// </summary>
        public void AcceptRejectFixAlgoBasketForSelf()
        {
            if (NorenStores.acceptRejectViewModel == null)
            {
                NorenStores.acceptRejectViewModel = new AcceptRejectViewModel();
            }
            NorenStores.acceptRejectViewModel.AcceptRejectBookBlu(OrderInfo.Blu);
        }

        /// <summary>
        /// Differs from ModifyPendingFixWO only in showing algo orders instead of working orders.
        /// </summary>
        public void ModifyPendingFixAlgo()
        {
            if (NorenStores.modifyAcceptRejectViewModel == null)
            {
                NorenStores.modifyAcceptRejectViewModel = new ModifyAcceptRejectViewModel();
            }
            NorenStores.modifyAcceptRejectViewModel.ShowAlgoOrders();
        }

        /// <summary>
        /// Same call as CancelPendingFixWO, with OrderInfo.CancelBlu.
        /// </summary>
        public void CancelPendingFixAlgo()
        {
            if (NorenStores.acceptRejectViewModel == null)
            {
                NorenStores.acceptRejectViewModel = new AcceptRejectViewModel();
            }
            NorenStores.acceptRejectViewModel.AcceptRejectBookCancelBlu(OrderInfo.CancelBlu);
        }

        /// <summary>
        /// Sends three requests for the logged-in user: open line-user details, then pending-assign
        /// basket lines, then pending-assign sub-lines. Unlike RefreshTimer, it does not update
        /// LastRefreshTime or bTimerReqSent.
        /// </summary>
        public void RefreshLineBook()
        {
            BluReqBroker.BluGetLineUserDetails(NorenStores.NorenBlu_Handler.FHandle_Blu_LineOpenOrders_Request, null, Encoding.ASCII.GetBytes(MilaBex.Constants.FREESLOT_TIMER_ID_STR), NorenStores.userData.LoggedInUser);
            BluOrdBroker.BluGetPendingAssignBaksetLine(NorenStores.NorenBlu_Handler.FHandle_BlueParam_ClosureMsgRevert_Action_Denied, NorenStores.userData.LoggedInUser);
            BluOrdBroker.BluGetPendingAssignBaksetSubLine(NorenStores.NorenBlu_Handler.FHandle_BlueParam_ClosureMsg_Action_Accepted, NorenStores.userData.LoggedInUser);
        }

        /// <summary>
        /// Builds the shared create-sub-line window if needed, loads the line into its view model,
        /// and shows it. The assign flag is true only when the line's TransType equals the basket
        /// assign constant.
        /// </summary>
        public void ConvertBluBookItem(LineBookItem lineItem)
        {
            if (lineItem == null)
            {
                return;
            }
            if (NorenStores.NorenWindows.bluCreateSubLineWindow == null)
            {
                NorenStores.NorenWindows.bluCreateSubLineWindow = new BluCreateSubLineWindow();
            }
            bool assign = lineItem.TransType == MilaBex.Constants.BASKET_ASSIGN_STR ? true : false;
            NorenStores.bluCreateSublineViewModel.setValue(lineItem, assign);
            UFT_Invoker.InvokeWindow(NorenStores.NorenWindows.bluCreateSubLineWindow, false, null);
        }

        /// <summary>
        /// Not a pure query: for a row whose line or sub-line status is pending assign, it opens
        /// the accept-reject flow before returning true.
        /// </summary>
        public bool ShowAckButton()
        {
            if (SelectedItem == null)
            {
                return false;
            }

            if (SelectedItem.LineStatus == Constants.PENDING_ASSIGN_ST || SelectedItem.SubLineStatus == Constants.PENDING_ASSIGN_ST)
            {
                AcceptReject();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Acts only on line-level manual fill rows, which are rejected without the lock flag. Any
        /// other row is left alone.
        /// </summary>
        public void ConvertLineFromStgToMFU()
        {
            if (SelectedItem == null)
            {
                return;
            }

            if (SelectedItem.IsManualFill == true && string.IsNullOrEmpty(SelectedItem.SubLineOrdId))
            {
                RejectLine();
            }
        }

        /// <summary>
        /// Four cases, checked in order. A line-level manual fill row is rejected through
        /// ConvertLineFromStgToMFU. A sub-line that allows algo operations is reassigned to the
        /// algo lane. A sub-line that does not gets an information box about the algo lane.
        /// Anything else gets the manual fill information box.
        /// </summary>
        public void ToggleModifyFillButton()
        {
            if (SelectedItem == null)
            {
                return;
            }

            if (SelectedItem.IsManualFill == true && string.IsNullOrEmpty(SelectedItem.SubLineOrdId))
            {
                ConvertLineFromStgToMFU();
                return;
            }
            if (SelectedItem.bAllowAlgoOperation == true && !string.IsNullOrEmpty(SelectedItem.SubLineOrdId))
            {
                ReassignLineUnderlinesToUser();
                return;
            }
            if (!string.IsNullOrEmpty(SelectedItem.SubLineOrdId) && SelectedItem.bAllowAlgoOperation == false)
            {
                UFT_Helper.ShowMessageBox(null, AppResources.MsgOpenModifyAlgoLane, AppResources.HeaderModifyAlgoLane, MilaBex.NorenConstants.IconType.Information);
                return;
            }
            UFT_Helper.ShowMessageBox(null, AppResources.MsgModifyManualFillAction, AppResources.HeaderManualFillSubline, MilaBex.NorenConstants.IconType.Information);
        }

        /// <summary>
        /// Manual fill line-level rows are rejected, and manual fill sub-lines are converted to
        /// manual. Other sub-lines are also converted, while other line-level rows only get an
        /// information box.
        /// </summary>
        public void ConvertManualfileToAlgoToStg()
        {
            if (SelectedItem == null)
            {
                return;
            }

            if (SelectedItem.IsManualFill)
            {
                if (string.IsNullOrEmpty(SelectedItem.SubLineOrdId))
                {
                    RejectLine();
                }
                else
                {
                    ConvertAlgoToManual();
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(SelectedItem.SubLineOrdId))
                {
                    ConvertAlgoToManual();
                }
                else
                {
                    UFT_Helper.ShowMessageBox(null, AppResources.MsgCancelManualFillAction, AppResources.HeaderManualFillSubline, MilaBex.NorenConstants.IconType.Information);
                }
            }
        }

        public void ConvertOtherElmToPenFix()
        {
            NorenStores.bluActions.ConvertAlgoLine_PendingAssignStatus(SelectedItem);
        }

        /// <summary>
        /// Passes the grid's selected rows with true to MarkDoneForDay. Empty selection handling is
        /// left to bluActions.
        /// </summary>
        public void DoneForTheday()
        {
            IList<GridRowInfo> selectedItems = LineBookView.lineTableView.GetSelectedRows();
            NorenStores.bluActions.MarkDoneForDay(selectedItems, true);
        }

        public void ModifyBlu()
        {
            NorenStores.bluActions.ModifyBlu(SelectedItem, true);
        }
        public void CancelBlu()
        {
            // Works on the grid's selected rows, not the single SelectedItem, and passes true to
            // the cancel call.
            NorenStores.bluActions.CancelBasketsFromLines(LineBookView.lineTableView.GetSelectedRows(), true);
        }
        public void ToggleBluSwitch()
        {
        }

        /// <summary>
        /// Line-level rows go to ReassignLinesToSelf. Sub-lines that do not allow algo operations
        /// are converted to manual, and the other sub-lines go to the algo lane through
        /// ReassignLineUnderlinesToUser.
        /// </summary>
        public void ReassignToUser()
        {
            if (SelectedItem == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(SelectedItem.SubLineOrdId))
            {
                ReassignLinesToSelf();
                return;
            }
            if (!string.IsNullOrEmpty(SelectedItem.SubLineOrdId) && !SelectedItem.bAllowAlgoOperation)
            {
                ConvertAlgoToManual();
                return;
            }
            ReassignLineUnderlinesToUser();
        }

        /// <summary>
        /// Unlike ReassignToUser, any sub-line is converted to manual here, whatever its algo flag.
        /// </summary>
        public void ReassignLineUnderlineToSelf()
        {
            if (SelectedItem == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(SelectedItem.SubLineOrdId))
            {
                ReassignLinesToSelf();
                return;
            }
            if (!string.IsNullOrEmpty(SelectedItem.SubLineOrdId))
            {
                ConvertAlgoToManual();
            }
        }

        public void ReassignLinesToSelf()
        {
            // Sends the grid's selected rows with true, so the selection comes from the view, not
            // from SelectedItems.
            NorenStores.bluActions.ReassignLinesToSelf(LineBookView.lineTableView.GetSelectedRows(), true);
        }

        /// <summary>
        /// The prior state is read before clearing. A set filter therefore ends cleared, and an
        /// unset one is applied after any other filter is removed. For example, with the underline
        /// filter on, the clear removes it and this method then sets the line-only filter and its
        /// flag.
        /// </summary>
        public void ToggleLineOnlyFilter()
        {
            bool wasLineFilterSet = IsLineFilterSet;
            ClearAllLineUnderlineFilters();
            if (!wasLineFilterSet)
            {
                // Filters the configured line filter column for equality with the line-only marker
                // value.
                LineBookView.lineGrid.Columns[Constants.LINE_FILTER_COLUMN].AutoFilterCriteria = ClauseType.Equals;
                LineBookView.lineGrid.Columns[Constants.LINE_FILTER_COLUMN].AutoFilterValue = Constants.LINE_ONLY_FILTER_STR;
                IsLineFilterSet = true;
                return;
            }
            LineBookView.lineGrid.Columns[Constants.LINE_FILTER_COLUMN].AutoFilterValue = string.Empty;
            IsLineFilterSet = false;
        }

        /// <summary>
        /// Assumes at most one of the three filter flags is true, which the toggles keep by
        /// clearing before setting. It clears whichever one is on and resets its flag.
        /// </summary>
        public void ClearAllLineUnderlineFilters()
        {
            if (IsLineFilterSet && !IsLineUnderlineFilterSet)
            {
                LineBookView.lineGrid.Columns[Constants.LINE_FILTER_COLUMN].AutoFilterValue = string.Empty;
                IsLineFilterSet = false;
                return;
            }
            if (IsLineUnderlineFilterSet && !IsLineFilterSet)
            {
                // nameof is resolved at compile time to the member name, so these column lookups
                // work even when SelectedItem is null.
                LineBookView.lineGrid.Columns[nameof(SelectedItem.UIBasketOrdId)].AutoFilterValue = string.Empty;
                LineBookView.lineGrid.Columns[nameof(SelectedItem.LineOrdId)].AutoFilterValue = string.Empty;
                IsLineUnderlineFilterSet = false;
                return;
            }
            if (IsAlgLineUnderlinefilterSet)
            {
                LineBookView.lineGrid.Columns[nameof(SelectedItem.PriceType)].AutoFilterValue = string.Empty;
                IsAlgLineUnderlinefilterSet = false;
            }
        }

        /// <summary>
        /// Needs a selected row, because its basket and line ids become the filter values. Toggling
        /// again clears them.
        /// </summary>
        public void ToggleViewUnderLines()
        {
            if (SelectedItem == null)
            {
                return;
            }

            bool wasUnderlineFilterSet = IsLineUnderlineFilterSet;
            ClearAllLineUnderlineFilters();

            if (!wasUnderlineFilterSet)
            {
                LineBookView.lineGrid.Columns[nameof(SelectedItem.UIBasketOrdId)].AutoFilterCriteria = ClauseType.Equals;
                LineBookView.lineGrid.Columns[nameof(SelectedItem.UIBasketOrdId)].AutoFilterValue = SelectedItem.UIBasketOrdId;

                LineBookView.lineGrid.Columns[nameof(SelectedItem.LineOrdId)].AutoFilterCriteria = ClauseType.Equals;
                LineBookView.lineGrid.Columns[nameof(SelectedItem.LineOrdId)].AutoFilterValue = SelectedItem.LineOrdId;

                IsLineUnderlineFilterSet = true;
                return;
            }
            else
            {
                LineBookView.lineGrid.Columns[nameof(SelectedItem.UIBasketOrdId)].AutoFilterValue = string.Empty;
                LineBookView.lineGrid.Columns[nameof(SelectedItem.LineOrdId)].AutoFilterValue = string.Empty;

                IsLineUnderlineFilterSet = false;
            }
        }
        /// <summary>
        /// Hides rows whose PriceType equals the algo underline constant, using DoesNotEqual. A
        /// second call removes the filter.
        /// </summary>
        public void ToggleViewOnlyUndOrds()
        {
            bool wasAlgFilterSet = IsAlgLineUnderlinefilterSet;
            ClearAllLineUnderlineFilters();
            if (!wasAlgFilterSet)
            {
                LineBookView.lineGrid.Columns[nameof(SelectedItem.PriceType)].AutoFilterCriteria = ClauseType.DoesNotEqual;
                LineBookView.lineGrid.Columns[nameof(SelectedItem.PriceType)].AutoFilterValue = Constants.ALGO_UNDERLINE_STR;
                IsAlgLineUnderlinefilterSet = true;
                return;
            }
            else
            {
                LineBookView.lineGrid.Columns[nameof(SelectedItem.PriceType)].AutoFilterValue = string.Empty;
                IsAlgLineUnderlinefilterSet = false;
            }
        }

        public void ShowBluSummary()
        {
            // Forwards the whole multi-selection to the summary view with no check here.
            NorenStores.bluActions.ShowSummary(SelectedItems);
        }

        public void SendMultiAlerts(object parameter)
        {
            if (SelectedItem == null)
            {
                return;
            }

            // Opens the multi-alert window for the single selected row. A null selection returns
            // quietly.
            NorenStores.uft_GCommands.OpenWindow("BookMultiAlertsCommand", SelectedItem);
        }

        public void SendMultiAlertsFromLB(object parameter)
        {
            // Sends the multi-selection with the blu alert marker and false to bluActions.
            NorenStores.bluActions.SendMultiAlertsFromLineBookSelected(SelectedItems, Constants.BLU_ALERT_STR, false);
        }
        public void ClearFilters()
        {
            // Runs the table view's clear-filters button handler with null sender and arguments.
            // The filter flags kept in this class are not changed.
            LineBookView.lineTableView?.ClearFiltersBtnClick(null, null);
        }

        public void ShowUserCustomize()
        {
            // Passes the grid, or null when no view is set, to the color customization window.
            UFT_Invoker.InvokeWindow_CustomizeColors(LineBookView?.lineGrid);
        }

        public void MultiModifyCriteria(object parameter)
        {
            // Forwards the multi-selection with false to bluActions for basket order modification.
            NorenStores.bluActions.ModifyLineInBasketOrder(SelectedItems, false);
        }

        /// <summary>
        /// Maps each selected grid row to its basket through GetBluBkLines and opens one price
        /// modify over the distinct baskets. Rows whose basket is not found are logged with the
        /// owner's user id. For example, rows from baskets 10, 10 and 11 yield two entries.
        /// ModifyBluPrice is called even when the collection ends up empty.
        /// </summary>
        public void MultiModifyPriceBluFromLB(object parameter)
        {
            ObservableCollection<BluBookItem> bluItems = new ObservableCollection<BluBookItem>();
            IList<GridRowInfo> selectedItems = LineBookView.lineTableView.GetSelectedRows();
            BluBookItem bluItem = null;
            if (selectedItems == null || selectedItems.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, AppResources.HeaderMessage, AppResources.MsgNoRowSelected, MilaBex.NorenConstants.IconType.Error);
                return;
            }
            foreach (GridRowInfo item in selectedItems)
            {
                LineBookItem lineItem = item.Row as LineBookItem;
                if (lineItem != null)
                {
                    bluItem = NorenStores.bluStore.GetBluBkLines(lineItem.BasketOrdId);
                    if (bluItem == null)
                    {
                        UFT_Helper.ShowLogMessage(AppResources.MsgBasketNotInBlotter + lineItem.BasketOrdId + AppResources.BrokerMsgBoxWalkInOrdersOwnBy + lineItem.BktOwnUserId, string.Empty, MilaBex.NorenConstants.LogMsgType.Application);
                    }
                    else if (bluItems.All(h => h.BasketOrdId != lineItem.BasketOrdId))
                    {
                        bluItems.Add(bluItem);
                    }
                }
            }
            NorenStores.bluActions.ModifyBluPrice(bluItems, true);
        }

        /// <summary>
        /// Requests the owner details of the selected line. The tag bytes carry the basket id,
        /// separator, line id and line book marker, so the reply can be matched.
        /// </summary>
        public void BrokerViewBasket()
        {
            if (SelectedItem == null)
            {
                UFT_Helper.ShowMessageBox(null, AppResources.MsgErrorHeader, AppResources.MsgInvalidOrderforVieworder, MilaBex.NorenConstants.IconType.Information);
                return;
            }

            byte[] buf = Encoding.ASCII.GetBytes(SelectedItem.BasketOrdId + FeildLiterals.express.SEP_STR + SelectedItem.LineOrdId + AppResources.MsgLineBook);
            // ulong.Parse throws a FormatException when BasketOrdId is not a plain number. No
            // guard is placed before it.
            BluReqBroker.BluGetLineDetails(NorenStores.NorenBlu_Handler.FHandle_Blu_LineOwnerDetails, ulong.Parse(SelectedItem.BasketOrdId), buf);
        }

        public void GetBasketFills()
        {
            if (SelectedItem == null)
            {
                return;
            }

            NorenStores.uft_GCommands.OpenWindow("BookGetBasketFillsCommand", SelectedItem);
        }

        public void getBaksetStatistics()
        {
            if (SelectedItem == null)
            {
                UFT_Helper.ShowMessageBox(null, AppResources.MsgErrorHeader, AppResources.MsgInvalidOrderforVieworder, MilaBex.NorenConstants.IconType.Information);
                return;
            }

            NorenStores.uft_GCommands.OpenWindow("BookGetBasketStatCommand", SelectedItem);
        }

        /// <summary>
        /// Resolves the line-level row for a branch-off selection. The row itself is used when it
        /// is the branch-off line, and otherwise the store is searched by basket and line with an
        /// empty sub-line id. The result must have no sub-line and pass ValidateForAddSubLine, and
        /// the reassign window then opens with the mode string.
        /// </summary>
        private void AddOrUpdateLineBranchoff(string parameter)
        {
            if (SelectedItem == null)
            {
                return;
            }
            if (!SelectedItem.IsBranchOffInd)
            {
                return;
            }
            LineBookItem lineItem = SelectedItem;
            if (!SelectedItem.IsBranchOffLine)
            {
                lineItem = NorenStores.bluStore.GetBluBkLine(SelectedItem.BasketOrdId, SelectedItem.LineOrdId, string.Empty);
            }
            if (lineItem == null)
            {
                return;
            }
            if (!string.IsNullOrEmpty(lineItem.SubLineOrdId))
            {
                return;
            }

            if (!DataValidator.ValidateForAddSubLine(lineItem, true, false, false))
            {
                return;
            }
            NorenStores.uft_GCommands.OpenWindow("BookLineReassignUserCommand", lineItem, false, false, parameter);
        }
        /// <summary>
        /// The algo and manual branch-off commands share one path and differ only in the mode
        /// string passed on.
        /// </summary>
        private void BluBranchOffAlgo(object obj)
        {
            AddOrUpdateLineBranchoff(Constants.LINE_ALGO_STR);
        }
        private void BluBranchOffLine()
        {
            AddOrUpdateLineBranchoff(Constants.LINE_MANUAL_STR);
        }

        /// <summary>
        /// Makes the grid select the current row and move focus onto it. A grid with no visible
        /// items is left untouched.
        /// </summary>
        public void SelectAndScrollToCurrentLine()
        {
            if (LineBookView.lineTableView.DataControl.VisibleItems == null)
                return;
            if (LineBookView.lineTableView.DataControl.VisibleItems.Count == 0)
                return;

            LineBookView.lineGrid.SelectedItem = SelectedItem;

            // The index comes from the store's collection, which is the grid's source list.
            // GetRowHandleByListIndex turns it into the row handle under the grid's current sort
            // and grouping.
            int visibleListIndex = NorenStores.bluStore.LineItems.IndexOf(SelectedItem);
            if (visibleListIndex < 0)
                return;
            int rowHandle = LineBookView.lineGrid.GetRowHandleByListIndex(visibleListIndex);
            LineBookView.lineTableView.FocusedRowHandle = rowHandle;
        }

        /// <summary>
        /// Requires exactly one selected row and a yes answer before calling HoldUnholdLines. None
        /// or several rows produce an error box instead.
        /// </summary>
        public void UncheckWokingLinesOfLB()
        {
            IList<GridRowInfo> selectedRows = LineBookView.lineTableView.GetSelectedRows();

            if (selectedRows == null || selectedRows.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, AppResources.HeaderMessage, AppResources.msgNoChecboxSelectSingleOne, MilaBex.NorenConstants.IconType.Error);
                return;
            }

            if (selectedRows.Count > 1)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, AppResources.HeaderMessage, AppResources.MsgSelectSinglechecboxWorkingLine, MilaBex.NorenConstants.IconType.Error);
                return;
            }

            if (UFT_Helper.ShowMessageBox(App.MainWindow, AppResources.HeaderConfirmation, AppResources.MsgUncheckChecboxWorkingLine, MilaBex.NorenConstants.MsgBoxButtons.YesNo, MilaBex.NorenConstants.IconType.Question) != 1)
                return;

            NorenStores.bluActions.HoldUnholdLines(selectedRows);
        }

        /// <summary>
        /// isHold only chooses the confirmation text. HoldUnholdLines receives the selected rows
        /// alone, as in UncheckWokingLinesOfLB.
        /// </summary>
        public void HoldUnhold(bool isHold)
        {
            IList<GridRowInfo> selectedRows = LineBookView.lineTableView.GetSelectedRows();

            if (selectedRows == null || selectedRows.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, AppResources.HeaderMessage, AppResources.msgNoChecboxSelectSingleOne, MilaBex.NorenConstants.IconType.Error);
                return;
            }

            if (selectedRows.Count > 1)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, AppResources.HeaderMessage, AppResources.MsgSelectSinglechecboxWorkingLine, MilaBex.NorenConstants.IconType.Error);
                return;
            }

            if (isHold)
            {
                if (UFT_Helper.ShowMessageBox(App.MainWindow, AppResources.HeaderConfirmation, AppResources.MsgConfirmHoldLine, MilaBex.NorenConstants.MsgBoxButtons.YesNo, MilaBex.NorenConstants.IconType.Question) != 1)
                    return;
            }
            else if (UFT_Helper.ShowMessageBox(App.MainWindow, AppResources.HeaderConfirmation, AppResources.MsgConfirmUnholdLine, MilaBex.NorenConstants.MsgBoxButtons.YesNo, MilaBex.NorenConstants.IconType.Question) != 1)
            {
                return;
            }

            NorenStores.bluActions.HoldUnholdLines(selectedRows);
        }

        /// <summary>
        /// Handles a hold broadcast for the currently selected row, not for the ids in the
        /// broadcast. A broadcast with HoldOcInd true is only logged and shown. Otherwise an unhold
        /// request for the selected basket and line is stamped and sent.
        /// </summary>
        public void ForceBluHoldUnhold(OmsProtos.BluBroadcastParams bluBroadcastParams)
        {
            if (SelectedItem == null)
            {
                return;
            }
            string parentFormMsg = string.Empty;
            if (bluBroadcastParams.HoldOcInd == true)
            {
                parentFormMsg = $"{AppResources.MsgForceHoldUnholdBlu}{SelectedItem.BasketOrdId}{AppResources.MsgSeparatorSpace}{FeildLiterals.express.LOB_STR}{AppResources.MsgSeparatorSpace}{SelectedItem.LineOrdId}?";
                UFT_Helper.ShowLogMessage(parentFormMsg, AppResources.HeaderInformation, MilaBex.NorenConstants.LogMsgType.Application);
                UFT_Helper.ShowMessageBox(null, AppResources.HoldUnholdBluMsgHdr, parentFormMsg, MilaBex.NorenConstants.IconType.Information);

                return;
            }

            OmsProtos.BasketOrderParams unholdBasketOrderParams = new OmsProtos.BasketOrderParams();
            unholdBasketOrderParams.BasketOrderId = UFT_Convertor.GetULongValue(SelectedItem.BasketOrdId);
            unholdBasketOrderParams.LineOrderId = UFT_Convertor.GetULongValue(SelectedItem.LineOrdId);

            unholdBasketOrderParams.HoldOcInd = false;
            parentFormMsg = $"{MilaBex.NorenConstants.MsgAsBasketNumber}" + unholdBasketOrderParams.BasketOrderId.ToString() + $"{FeildLiterals.express.LOB_STR}" + unholdBasketOrderParams.LineOrderId.ToString();
            DataValidator.SetTimeStamp(unholdBasketOrderParams);
            BluReqBroker.SendHoldUnholdReq(unholdBasketOrderParams, parentFormMsg);
        }

        /// <summary>
        /// Shows the blu summary for the selected row's basket when the store holds it. Otherwise a
        /// message naming the basket owner is logged and shown.
        /// </summary>
        public void viewBluDetailsFromLB()
        {
            if (SelectedItem == null)
            {
                return;
            }
            BluBookItem bluBookItem = NorenStores.bluStore.GetBluBkLines(SelectedItem.BasketOrdId);
            if (bluBookItem != null)
            {
                NorenStores.bluActions.ShowSummary(new ObservableCollection<BluBookItem> { bluBookItem });
            }
            else
            {
                string msg = AppResources.MsgOtherUersBlu + $"{SelectedItem.BktOwnUserId}";
                UFT_Helper.ShowLogMessage(msg, string.Empty, MilaBex.NorenConstants.LogMsgType.Application);
                UFT_Helper.ShowMessageBox(App.MainWindow, AppResources.HeaderMessage, msg, MilaBex.NorenConstants.IconType.Error);
            }
        }

        /// <summary>
        /// Maps selected rows to their baskets. Missing baskets are logged with the owner's user
        /// id. The baskets that pass ValidateForAddLine are deduplicated and opened in the reassign
        /// window, and the create-basket window is made first if it does not exist.
        /// </summary>
        public void ReassignAlgoOrdersFromBlu()
        {
            List<BluBookItem> blutoModify = new List<BluBookItem>();
            IList<GridRowInfo> selectedItems = LineBookView.lineTableView.GetSelectedRows();
            BluBookItem walkInOrder;
            string message = string.Empty;
            walkInOrder = null;

            if (selectedItems == null || selectedItems.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, AppResources.HeaderMessage, AppResources.MsgNoRowsAvailable, MilaBex.NorenConstants.IconType.Error);
                return;
            }

            if (NorenStores.NorenWindows.bluCreateBasketWindow == null)
            {
                NorenStores.NorenWindows.bluCreateBasketWindow = new BluCreateBaksetWindow();
            }

            foreach (GridRowInfo item in selectedItems)
            {
                LineBookItem modItem = item.Row as LineBookItem;

                if (modItem == null)
                {
                    continue;
                }

                walkInOrder = NorenStores.bluStore.GetBluBkLines(modItem.BasketOrdId);

                if (walkInOrder == null)
                {
                    message = Constants.BASKET_STR + modItem.BasketOrdId + AppResources.BrokerMsgBoxWalkInOrdersOwnBy + modItem.BktOwnUserId;
                    UFT_Helper.ShowLogMessage(message, string.Empty, MilaBex.NorenConstants.LogMsgType.Application);
                }
                else if (DataValidator.ValidateForAddLine(walkInOrder, ref message, false) && blutoModify.All(h => h.BasketOrdId != modItem.BasketOrdId))
                {
                    blutoModify.Add(walkInOrder);
                }
            }

            if (blutoModify.Count == 0)
            {
                if (selectedItems.Count == 1)
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, AppResources.HeaderMessage, message, MilaBex.NorenConstants.IconType.Error);
                }
                else
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, AppResources.HeaderMessage, AppResources.MsgLinesOnlyModfiyAlgo, MilaBex.NorenConstants.IconType.Error);
                }
                return;
            }

            if (blutoModify.Count > 0)
            {
                NorenStores.uft_GCommands.OpenWindow(BrineLor.Reassignlinesheader, false, false, blutoModify, true);
            }
        }

        /// <summary>
        /// Keeps one row per basket and only baskets owned by the logged-in user. It then sends one
        /// line-details request per kept basket, whose tag ends with the kept count. For example,
        /// owned rows from baskets 7, 7 and 9 send two requests, each tagged with 2.
        /// </summary>
        public void SendMultiplaceOrders()
        {
            List<LineBookItem> lstToMultiplace = new List<LineBookItem>();
            IList<GridRowInfo> selectedItems = LineBookView.lineTableView.GetSelectedRows();
            string toAss = string.Empty;
            if (selectedItems == null || selectedItems.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, AppResources.HeaderMessage, AppResources.MsgNoLinesSelected, MilaBex.NorenConstants.IconType.Error);
                return;
            }
            foreach (GridRowInfo item in selectedItems)
            {
                LineBookItem modItem = item.Row as LineBookItem;
                // The dedupe test runs before the owner test, and rows of other owners are never
                // added. A later row of a basket that was rejected is therefore checked and logged
                // again.
                if (modItem != null && lstToMultiplace.All(h => h.BasketOrdId != modItem.BasketOrdId))
                {
                    if (modItem.BktOwnUserId != NorenStores.userData.LoggedInUser)
                    {
                        toAss = $"{AppResources.MsgBasketNoFound}{modItem.BasketOrdId}{FeildLiterals.express.LOB_STR}{modItem.LineOrdId}{AppResources.MsgAssignedtouser}" + modItem.BktOwnUserId;
                        UFT_Helper.ShowLogMessage(toAss, string.Empty, MilaBex.NorenConstants.LogMsgType.Application);
                    }
                    else
                    {
                        lstToMultiplace.Add(modItem);
                    }
                }
            }

            if (lstToMultiplace.Count == 0)
            {
                if (selectedItems.Count == 1)
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, AppResources.HeaderMessage, toAss, MilaBex.NorenConstants.IconType.Error);
                }
                else
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, AppResources.HeaderMessage, AppResources.NoValidLinesForReassign, MilaBex.NorenConstants.IconType.Error);
                }
                return;
            }
            foreach (LineBookItem item in lstToMultiplace)
            {
                // Each kept basket id is parsed as ulong for the request. A non-numeric id throws
                // a FormatException at this point.
                BluReqBroker.BluGetLineDetails(NorenStores.NorenBlu_Handler.FHandle_Blu_LineOwnerDetails, ulong.Parse(item.BasketOrdId), Encoding.ASCII.GetBytes(item.BasketOrdId + AppResources.MsgMultiplacementQueryLoad + lstToMultiplace.Count.ToString()));
            }
        }

        public void VWAPStatistics(object parameter)
        {
            if (SelectedItem == null)
            {
                return;
            }

            // Opens the VWAP statistics window with the selected row as the only argument. A null
            // selection returns quietly.
            NorenStores.uft_GCommands.OpenWindow(BrineLor.VWAPStatistics, new object[] { SelectedItem });
        }
    }
}
