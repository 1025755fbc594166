using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Input;

using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;

using MilaBex;

using NorenBluApi;

using SyreVex;

using OmsProtos;

using ProtoBuf;


using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// Represents the view model for managing the Blu book, including commands and data related to Blu baskets and lines.
    /// </summary>
    public sealed class OpenBluBookViewModel : BaseWinViewModel
    {
        #region fields

        /// <summary>
        /// Starts true, but the OpenBluBook overload of cmdModifyBlu_Executed replaces it with the
        /// stored FilterInterface setting when the view is attached.
        /// </summary>
        private bool _bShowWorkingBlu = true;
        /// <summary>
        /// Only the bShowworkingbluchecked property reads or writes this flag in this class; its
        /// setter notifies the view on change.
        /// </summary>
        private bool _bShowworkingbluchecked;
        /// <summary>
        /// The constructor creates this collection empty, so cmdPinBasket_Executed and
        /// cmdUnPinBasket_Executed can add and remove pinned baskets without a null check.
        /// </summary>
        private ObservableCollection<BluBookItem> _fixedTopRows;

        /// <summary>
        /// Represents the list of Baskets in Blu to be shared to UI.
        /// </summary>
        public ObservableCollectionCore<BluBookItem> BluBookBasketList => NorenStores.bluStore.BasketItems;
        /// <summary>
        /// Basket actions start enabled; the CurrentBasketItem setter turns this off when a line or
        /// sub-line row becomes current.
        /// </summary>
        private bool _enableBaset = true;
        /// <summary>
        /// Starts true and is changed only by the SelectedItem setter, which clears it for
        /// FIX-linked baskets; the basket branch of CurrentBasketItem reads it to decide whether
        /// manual fill is offered.
        /// </summary>
        private bool _enableForFix = true;
        private bool _enableLines;
        private bool _enableSubLines;
        private bool _enableAlgoLines;
        private bool _enableManualfill;
        private bool _enableManualFillUpload;
        /// <summary>
        /// Public field behind EnabledReassign; writing it directly skips the OnPropertyChanged
        /// call the property makes, so the view does not learn of the change.
        /// </summary>
        public bool _enabledReassign;
        /// <summary>
        /// Holds whichever row is current: a BluBookItem, LineBookItem or BluSubLineItem. The
        /// enable flags follow its exact runtime type.
        /// </summary>
        private object _currentBasketItem;
        /// <summary>
        /// Public field behind SelectedItem; assigning it directly bypasses the FIX checks and the
        /// CurrentBasketItem update done in the property setter.
        /// </summary>
        public BluBookItem _selectedItem;
        public BluSubLineItem _selectedSubLineItem;
        public LineBookItem _selectedLineItem;
        private string _cancelLineheader;
        /// <summary>
        /// The modify header starts with the basket-line text; SelectedLineItem swaps it to the
        /// manual-fill text for manual-fill lines.
        /// </summary>
        private string _modifyLineheader = BrineLor.ModifyBasketLine;

        private string _manualFillHeader = BrineLor.UploadManualFillStr;
        private string _manualFillFilePath;

        /// <summary>
        /// The view this model acts on; grid-based handlers read obk.bookView and obk.bookGrid and
        /// throw if it is still null.
        /// </summary>
        public OpenBluBook obk;
        /// <summary>
        /// Multi-selection of baskets used by summary, alert, multi-price and custom group
        /// commands; created empty in the constructor.
        /// </summary>
        private ObservableCollection<BluBookItem> _selectedItems;

        private ICommand _cmdModifyBasket;
        private ICommand _cmdCancelBasket;
        private ICommand _cmdCreateLine;
        private ICommand _cmdPinBasket;
        private ICommand _cmdUnPinBasket;
        private RelayCommand _cmdLoadLineForBakset;
        private RelayCommand _cmdLoadManualLineForBakset;

        private ICommand _cmdDoneForTheday;
        private ICommand _cmdRejectFix;
        private ICommand _cmdResendFix;
        private ICommand _cmdCreateAlgoLine;
        private ICommand _cmdAcceptReject;
        private RCommand<object> _cmdToStg;

        private RCommand<object> _cmdModifyBlu;
        private RCommand<object> _cmdCancelBlu;
        private RCommand<object> _cmdManualFill;
        private RCommand<object> _cmdCustBsktGrp;

        private ICommand _cmdReassignBasket;
        private ICommand _cmdReassignLines;
        private ICommand _cmdReassignBasketToSelf;

        private ICommand _cmdRefreshTimer;
        private RCommand<object> _cmdManualFillUpLoad;

        private RelayCommand _cmdStopAcceptRejectTimer;
        private RCommand<object> _cmdPlaceLine;

        private RCommand<object> _cmdMultiModifyPrice;
        private RelayCommand _cmdMultiApplyPrice;

        private RelayCommand _cmdBluSummary;
        private RCommand<object> _cmdScripAlert;
        private RCommand<object> _cmdBluScripAlert;
        private RCommand<object> _cmdAcknowledge;

        /// <summary>
        /// Public timer field; no code in this class starts it or subscribes to it.
        /// </summary>
        public System.Timers.Timer _refreshTimer;
        /// <summary>
        /// Set to true by cmdRefreshOnTimer_Executed after each timed request; nothing here sets it
        /// back to false.
        /// </summary>
        private bool _bTimerReqSent;
        private bool _bRefresh;
        private string _lastRefreshTime;
        /// <summary>
        /// Rebuilt as a new list on each reassign command and read back through
        /// getBasketsToReassign by the reassign step that follows.
        /// </summary>
        private List<BluBookItem> _basketsToReassign;
        private List<LineBookItem> _linesToReassign;

        private RelayCommand _cmdToggleSwitch;
        private RelayCommand _cmdAcceptRejectFixBasketForSelf;
        private RelayCommand _cmdModifyPendingFixWO;
        private RelayCommand _cmdCancelPendingFixWO;
        private RelayCommand _cmdAcceptRejectFixAlgoBasketForSelf;
        private RelayCommand _cmdModifyPendingFixAlgo;
        private RelayCommand _cmdCancelPendingFixAlgo;

        private RelayCommand _cmdSetFilterWorking;
        private RelayCommand _cmdSetFilterComplete;
        private RelayCommand _cmdSetFilterAll;
        private RelayCommand _cmdClearFilter;

        private RelayCommand _cmdUserCustomize;

        private RelayCommand _cmdCovertDayToGTC;
        private RelayCommand _cmdCovertGTCToDAY;

        private RelayCommand _cmdAggregatedBluFills;
        private RelayCommand _cmdBluHistory;
        private RelayCommand _cmdHold;
        private RelayCommand _cmdUnhold;

        private RelayCommand _cmdHoldUnholdShortcut;
        private RCommand<object> _cmdVWAPStatistics;

        /// <summary>
        /// Held as an int rather than a bool; its setter only raises a notification when the number
        /// changes.
        /// </summary>
        private int _isGlobalPause;
        /// <summary>
        /// Tooltip text starts from a BrineLor resource and can be replaced through
        /// GlobalPauseTooltip.
        /// </summary>
        private string _globalPauseTooltip = BrineLor.EnableBluDisableBaseFilter;

        #endregion fields

        public OpenBluBookViewModel()
        {
            // Pinned rows collection is created before the commands so a pin command can never see
            // it as null.
            FixedTopRows = new ObservableCollection<BluBookItem>();
            // The modify-basket command runs cmdManualFillSend, which validates the selected
            // basket and opens a manual fill book window.
            cmdModifyBasket = new RelayCommand(() => cmdManualFillSend());
            cmdCancelBasket = new RelayCommand(() => cmdCancelBasket_Executed());
            cmdCreateLine = new RelayCommand(() => cmdCreateLine_Executed());
            cmdPinBasket = new RelayCommand(() => cmdPinBasket_Executed());
            cmdUnPinBasket = new RelayCommand(() => cmdUnPinBasket_Executed());
            // Both load-line commands share one handler: this one passes false (load for modifying
            // a line), the next passes true (load for creating a new line).
            cmdLoadLineForBakset = new RelayCommand(() => cmdLoadLineForBakset_Executed());
            cmdLoadManualLineForBakset = new RelayCommand(() => cmdLoadLineForBakset_Executed(true));
            // Accept/reject is bound with OrderInfo.Blu and isreject false;
            // cmdAcceptRejectBasket_Executed uses the same helper with isreject true.
            cmdAcceptReject = new RelayCommand(() => cmdAcceptReject_Executed(OrderInfo.Blu, false));
            cmdRefreshTimer = new RelayCommand(() => cmdRefreshTimer_Executed());
            // Each RCommand is built from a UFTConfig value plus its handler, unlike RelayCommand,
            // which takes only a parameterless lambda.
            cmdModifyBlu = new RCommand<object>(UFTConfig.FilterBlu, cmdModifyBlu_Executed);
            cmdCancelBlu = new RCommand<object>(UFTConfig.FilterBlu, cmdCancelBlu_Executed);
            cmdManualFill = new RCommand<object>(UFTConfig.FilterManalFill, cmdManualFill_Executed);
            cmdCustBsktGrp = new RCommand<object>(UFTConfig.FilterCustomBasketGrp, cmdCustBsktGrp_Executed);
            cmdDoneForTheday = new RelayCommand(() => cmdDoneForTheday_Executed());
            cmdRejectFix = new RelayCommand(() => cmdRejectFix_Executed());
            cmdResendFix = new RelayCommand(() => cmdResendFix_Executed());
            cmdCreateAlgoLine = new RelayCommand(() => cmdCreateAlgoLine_Executed());
            cmdToStg = new RCommand<object>(UFTConfig.ShortcutToStaging, cmdToStg_Executed);
            cmdReassignBasket = new RelayCommand(() => cmdReassignBasket_Executed());
            cmdReassignLines = new RelayCommand(() => cmdReassignLines_Executed());
            cmdReassignBasketToSelf = new RelayCommand(() => cmdReassignBasketToSelf_Executed());
            cmdManualFillUpLoad = new RCommand<object>(UFTConfig.FilterManalFillUpload, cmdManualFillUpLoad_Executed);
            cmdStopAcceptRejectTimer = new RelayCommand(() => cmdStopAcceptRejectTimer_Executed());
            cmdPlaceLine = new RCommand<object>(UFTConfig.FilterBlu, cmdPlaceLine_Executed);
            cmdBluSummary = new RelayCommand(() => cmdBluSummary_Executed());
            cmdScripAlert = new RCommand<object>(UFTConfig.FilterScripAlert, cmdScripAlert_Executed);
            cmdBluScripAlert = new RCommand<object>(UFTConfig.FilterBlu, cmdBluScripAlert_Executed);
            cmdAcknowledge = new RCommand<object>(UFTConfig.FilterBlu, cmdAcknowledge_Executed);

            cmdToggleSwitch = new RelayCommand(() => cmdToggleSwitch_Executed());
            cmdAcceptRejectFixBasketForSelf = new RelayCommand(() => cmdAcceptRejectFixBasketForSelf_Executed());
            cmdModifyPendingFixWO = new RelayCommand(() => cmdModifyPendingFixWO_Executed());
            cmdCancelPendingFixWO = new RelayCommand(() => cmdCancelPendingFixWO_Executed());
            cmdAcceptRejectFixAlgoBasketForSelf = new RelayCommand(() => cmdAcceptRejectFixAlgoBasketForSelf_Executed());
            cmdModifyPendingFixAlgo = new RelayCommand(() => cmdModifyPendingFixAlgo_Executed());
            cmdCancelPendingFixAlgo = new RelayCommand(() => cmdCancelPendingFixAlgo_Executed());
            // The three filter commands call cmdSetFilter with exactly one of its flags true:
            // working, complete or all, in that order.
            cmdSetFilterWorking = new RelayCommand(() => cmdSetFilter(true, false, false));
            cmdSetFilterComplete = new RelayCommand(() => cmdSetFilter(false, true, false));
            cmdSetFilterAll = new RelayCommand(() => cmdSetFilter(false, false, true));
            cmdClearFilter = new RelayCommand(() => cmdClearFilter_Executed());
            cmdUserCustomize = new RelayCommand(() => cmdUserCustomize_Executed());
            cmdMultiModifyPrice = new RCommand<object>(UFTConfig.FilterMultiMod, cmdMultiModifyPrice_Executed);
            cmdMultiApplyPrice = new RelayCommand(() => cmdMultiApplyPrice_Executed());
            cmdCovertDayToGTC = new RelayCommand(() => cmdCovertDayToGTC_Executed());
            cmdCovertGTCToDAY = new RelayCommand(() => cmdCovertGTCToDAY_Executed());
            cmdAggregatedBluFills = new RelayCommand(() => cmdAggregatedBluFills_Executed());
            cmdBluHistory = new RelayCommand(() => cmdBluHistory_Executed());
            // Hold and unhold share cmdHold_Executed and differ only in the prompt text chosen by
            // the flag.
            cmdHold = new RelayCommand(() => cmdHold_Executed(true));
            cmdUnhold = new RelayCommand(() => cmdHold_Executed(false));
            // SelectedItems is created here so that handlers testing SelectedItems.Count do not
            // start from null.
            SelectedItems = new ObservableCollection<BluBookItem>();
            cmdHoldUnholdShortcut = new RelayCommand(() => cmdHoldUnholdShortcut_Executed());
            cmdVWAPStatistics = new RCommand<object>(UFTConfig.FilterVWAP, cmdVWAPStatistics_Executed);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the "working blu" is shown.
        /// </summary>
        public bool bShowWorkingBlu
        {
            get { return _bShowWorkingBlu; }
            set
            {
                // Writing the same value again raises no PropertyChanged, so bound controls are
                // not refreshed needlessly.
                if (_bShowWorkingBlu != value)
                {
                    _bShowWorkingBlu = value;
                    OnPropertyChanged(nameof(bShowWorkingBlu));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether working blu is checked.
        /// </summary>
        public bool bShowworkingbluchecked
        {
            get { return _bShowworkingbluchecked; }
            set
            {
                if (_bShowworkingbluchecked != value)
                {
                    _bShowworkingbluchecked = value;
                    OnPropertyChanged(nameof(bShowworkingbluchecked));
                }
            }
        }

        /// <summary>
        /// Gets or sets a collection of BluBookItem objects.
        /// The collection represents the fixed top rows in the Blu book view.
        /// </summary>
        /// <value>
        /// The fixed top rows.
        /// </value>
        public ObservableCollection<BluBookItem> FixedTopRows
        {
            get { return _fixedTopRows; }
            set
            {
                // Equals on two collections compares references, so assigning a new collection
                // with the same contents still raises the notification.
                if (Equals(_fixedTopRows, value))
                {
                    return;
                }
                _fixedTopRows = value;
                OnPropertyChanged(nameof(FixedTopRows));
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether the baset is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the baset is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool EnableBaset
        {
            get { return _enableBaset; }
            set
            {
                if (_enableBaset != value)
                {
                    _enableBaset = value;
                    OnPropertyChanged(nameof(EnableBaset));
                }
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether the 'EnableForFix' property is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the 'EnableForFix' property is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool EnableForFix
        {
            get { return _enableForFix; }
            set
            {
                if (_enableForFix != value)
                {
                    _enableForFix = value;
                    OnPropertyChanged(nameof(EnableForFix));
                }
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether the lines are enabled in OpenBluBook.
        /// </summary>
        /// <value>
        /// <c>true</c> if the lines are enabled; otherwise, <c>false</c>.
        /// </value>
        public bool EnableLines
        {
            get { return _enableLines; }
            set
            {
                if (_enableLines != value)
                {
                    _enableLines = value;
                    OnPropertyChanged(nameof(EnableLines));
                }
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether sub lines are enabled.
        /// </summary>
        /// <value><c>true</c> if sub lines are enabled; otherwise, <c>false</c>.</value>
        public bool EnableSubLines
        {
            get { return _enableSubLines; }
            set
            {
                if (_enableSubLines != value)
                {
                    _enableSubLines = value;
                    OnPropertyChanged(nameof(EnableSubLines));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the algorithm lines are enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the algorithm lines are enabled; otherwise, <c>false</c>.
        /// </value>
        public bool EnableAlgoLines
        {
            get { return _enableAlgoLines; }
            set
            {
                if (_enableAlgoLines != value)
                {
                    _enableAlgoLines = value;
                    OnPropertyChanged(nameof(EnableAlgoLines));
                }
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether manual fill is enabled.
        /// </summary>
        /// <value><c>true</c> if manual fill is enabled; otherwise, <c>false</c>.</value>
        public bool EnableManualfill
        {
            get { return _enableManualfill; }
            set
            {
                if (_enableManualfill != value)
                {
                    _enableManualfill = value;
                    OnPropertyChanged(nameof(EnableManualfill));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether manual fill upload is enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if manual fill upload is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool EnableManualFillUpload
        {
            get { return _enableManualFillUpload; }
            set
            {
                if (_enableManualFillUpload != value)
                {
                    _enableManualFillUpload = value;
                    OnPropertyChanged(nameof(EnableManualFillUpload));
                }
            }
        }

        public bool EnabledReassign
        {
            get { return _enabledReassign; }
            set
            {
                // Same change guard as the other setters, written as an early return.
                if (_enabledReassign == value)
                {
                    return;
                }
                _enabledReassign = value;
                OnPropertyChanged(nameof(EnabledReassign));
            }
        }

        /// <summary>
        /// Gets or sets the current basket item.
        /// </summary>
        /// <value>The current basket item.</value>
        public object CurrentBasketItem
        {
            get { return _currentBasketItem; }
            set
            {
                // Reselecting the same object returns here, so the enable flags are not recomputed
                // even if the user's segment set has changed.
                if (Equals(_currentBasketItem, value))
                {
                    return;
                }
                _currentBasketItem = value;
                OnPropertyChanged(nameof(CurrentBasketItem));

                // Setting null raises the notification but leaves every enable flag as it was for
                // the previous row.
                if (_currentBasketItem != null)
                {

                    // Exact type comparison: an instance of a subclass of these three types
                    // matches no branch and leaves the flags untouched.
                    if (_currentBasketItem.GetType() == typeof(BluBookItem))
                    {
                        EnableBaset = true;
                        EnableLines = false;
                        EnableSubLines = false;

                        // For a basket, manual fill needs both the FilterManalFill segment and
                        // EnableForFix. The SelectedItem setter updates EnableForFix before it
                        // assigns CurrentBasketItem, so that order must be kept. Example: a
                        // FIXAlgo basket sets EnableForFix false, so manual fill stays off even
                        // with the segment.
                        if (NorenStores.userData.EnabledSegSet.Contains(UFTConfig.FilterManalFill) && EnableForFix)
                        {
                            EnableManualfill = true;
                        }
                        else
                        {
                            EnableManualfill = false;
                        }

                        // Upload follows the same rule as manual fill but checks the
                        // FilterManalFillUpload segment.
                        if (NorenStores.userData.EnabledSegSet.Contains(UFTConfig.FilterManalFillUpload) && EnableForFix)
                        {
                            EnableManualFillUpload = true;
                        }
                        else
                        {
                            EnableManualFillUpload = false;
                        }
                    }
                    else if (_currentBasketItem.GetType() == typeof(LineBookItem))
                    {
                        // Line rows enable line actions and disable basket and sub-line ones.
                        EnableBaset = false;
                        EnableLines = true;
                        EnableSubLines = false;

                        // Unlike the basket branch, a line row ignores EnableForFix and needs only
                        // the segment.
                        if (NorenStores.userData.EnabledSegSet.Contains(UFTConfig.FilterManalFill))
                        {
                            EnableManualfill = true;
                        }
                        else
                        {
                            EnableManualfill = false;
                        }

                        if (NorenStores.userData.EnabledSegSet.Contains(UFTConfig.FilterManalFillUpload))
                        {
                            EnableManualFillUpload = true;
                        }
                        else
                        {
                            EnableManualFillUpload = false;
                        }
                    }
                    else if (_currentBasketItem.GetType() == typeof(BluSubLineItem))
                    {
                        // A sub-line row turns off both manual fill and upload, whatever segments
                        // the user has.
                        EnableBaset = false;
                        EnableLines = false;
                        EnableSubLines = true;
                        EnableManualfill = false;
                        EnableManualFillUpload = false;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected BluBookItem.
        /// </summary>
        public BluBookItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // Reselecting the same basket returns before any flag work, so EnableForFix keeps
                // its current value.
                if (Equals(_selectedItem, value))
                {
                    return;
                }
                try
                {
                    // The field is written before the null test, so clearing the selection stores
                    // null but raises no notification and leaves CurrentBasketItem as it was.
                    _selectedItem = value;

                    if (_selectedItem == null)
                        return;

                    // && binds tighter than ||, so the test reads: FIXWorkingOrder, FIXAlgo,
                    // FIXAlgoChild, or (source C and NOE Confirmed). Example: BasketLogic "C" with
                    // NOE Pending fails here and falls through to the Pending check below.
                    if (_selectedItem.BasketLogic == AllEnums.BasketLogic.FIXWorkingOrder.ToString() ||
                        _selectedItem.BasketLogic == AllEnums.BasketLogic.FIXAlgo.ToString() ||
                        _selectedItem.BasketLogic == AllEnums.BasketLogic.FIXAlgoChild.ToString() ||
                        _selectedItem.BasketLogic == NorenConstants.OrderSource.C.ToString() &&
                        _selectedItem.NOE == AllEnums.NOEString.Confirmed.ToString())
                    {
                        EnableForFix = false;
                    }
                    else if (SelectedItem.NOE == AllEnums.NOEString.Pending.ToString()
                             || SelectedItem.BasketLogic == AllEnums.BasketLogic.NONFIXPendingWorkingOrder.ToString())
                    {
                        // Pending NOE or NONFIXPendingWorkingOrder re-enables FIX actions. A
                        // basket matching neither test keeps whatever EnableForFix the previous
                        // selection left.
                        EnableForFix = true;
                    }

                    // Assigning CurrentBasketItem runs its setter, which recomputes the enable
                    // flags using the EnableForFix value set just above.
                    CurrentBasketItem = _selectedItem;
                    // The CurrentBasketItem setter has already raised this when the value changed;
                    // raising it again refreshes bindings even when it did not.
                    OnPropertyChanged(nameof(CurrentBasketItem));
                    OnPropertyChanged(nameof(SelectedItem));
                }

                catch
                {
                }
            }
        }

        public BluSubLineItem SelectedSubLineItem
        {
            get { return _selectedSubLineItem; }
            set
            {
                // Null is accepted: it stores null, and the CurrentBasketItem setter then keeps
                // the old flags.
                if (Equals(_selectedSubLineItem, value))
                    return;

                try
                {
                    _selectedSubLineItem = value;

                    // Any sub-line selection disables reassign, because reassign applies to lines
                    // and baskets.
                    CurrentBasketItem = _selectedSubLineItem;
                    EnabledReassign = false;

                    OnPropertyChanged(nameof(CurrentBasketItem));
                    OnPropertyChanged(nameof(SelectedSubLineItem));
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected line item.
        /// </summary>
        public LineBookItem SelectedLineItem
        {
            get { return _selectedLineItem; }
            set
            {
                if (Equals(_selectedLineItem, value))
                    return;

                try
                {
                    _selectedLineItem = value;
                    // Reassign is cleared first and turned back on only for non-manual-fill lines
                    // below, so a null selection leaves it off.
                    EnabledReassign = false;
                    if (value != null)
                    {
                        // Manual-fill lines get the manual-fill menu texts and cannot be
                        // reassigned; other lines get the basket-line texts and can.
                        if (_selectedLineItem.IsManualFill == true)
                        {
                            ModifyLineHeader = BrineLor.ModifyManualfill;
                            CancelLineheader = BrineLor.CancelManualFill;
                            EnabledReassign = false;
                        }
                        else
                        {
                            ModifyLineHeader = BrineLor.ModifyBasketLine;
                            CancelLineheader = BrineLor.CancelBaskethline;
                            EnabledReassign = true;
                        }

                        // CurrentBasketItem is set before EnableAlgoLines; its LineBookItem branch
                        // sets the basket, line, sub-line and fill flags, not the algo flag.
                        CurrentBasketItem = _selectedLineItem;

                        // Algo actions are offered only when the line carries a non-empty
                        // AlgoName.
                        if (!string.IsNullOrEmpty(_selectedLineItem.AlgoName))
                        {
                            EnableAlgoLines = true;
                        }
                        else
                        {
                            EnableAlgoLines = false;
                        }

                        OnPropertyChanged(nameof(CurrentBasketItem));
                        OnPropertyChanged(nameof(SelectedLineItem));
                    }
                }
                catch (Exception)
                {
                }
            }
        }


        /// <summary>
        /// Gets or sets the header text for the "Cancel Line" button.
        /// </summary>
        public string CancelLineheader
        {
            get { return _cancelLineheader; }
            set
            {
                // Ordinal comparison: headers differing only in case or culture rules still count
                // as a change.
                if (string.Equals(_cancelLineheader, value, StringComparison.Ordinal))
                    return;

                _cancelLineheader = value;
                OnPropertyChanged(nameof(CancelLineheader));
            }
        }

        /// <summary>
        /// Gets or sets the header text for the "Modify Line" button.
        /// </summary>
        public string ModifyLineHeader
        {
            get { return _modifyLineheader; }
            set
            {
                if (string.Equals(_modifyLineheader, value, StringComparison.Ordinal))
                    return;

                _modifyLineheader = value;
                OnPropertyChanged(nameof(ModifyLineHeader));
            }
        }

        /// <summary>
        /// Gets or sets the header for the manual fill header.
        /// </summary>
        /// <value>
        /// The manual fill header.
        /// </value>
        public string ManualFillHeader
        {
            get { return _manualFillHeader; }
            set
            {
                if (string.Equals(_manualFillHeader, value, StringComparison.Ordinal))
                    return;

                _manualFillHeader = value;
                OnPropertyChanged(nameof(ManualFillHeader));
            }
        }

        /// <summary>
        /// Gets or sets the file path of the manual fill.
        /// </summary>
        /// <value>
        /// The manual fill file path.
        /// </value>
        public string ManualFillFilePath
        {
            get { return _manualFillFilePath; }
            set
            {
                if (string.Equals(_manualFillFilePath, value, StringComparison.Ordinal))
                    return;

                _manualFillFilePath = value;
                OnPropertyChanged(nameof(ManualFillFilePath));
            }
        }

        /// <summary>
        /// Gets or sets the selected items.
        /// </summary>
        /// <value>The selected items.</value>
        public ObservableCollection<BluBookItem> SelectedItems
        {
            get => _selectedItems;
            set
            {
                if (Equals(_selectedItems, value))
                    return;
                _selectedItems = value;
                OnPropertyChanged(nameof(SelectedItems));
            }
        }

        /// <summary>
        /// Gets or sets the command for modifying the basket.
        /// </summary>
        public ICommand cmdModifyBasket
        {
            // The constructor assigns each command property once; the setter only matters if a
            // caller replaces a command later.
            get => _cmdModifyBasket;
            set
            {
                if (Equals(_cmdModifyBasket, value))
                    return;

                _cmdModifyBasket = value;
                OnPropertyChanged(nameof(cmdModifyBasket));
            }
        }

        /// <summary>
        /// Gets or sets the command for canceling the basket.
        /// </summary>
        public ICommand cmdCancelBasket
        {
            get => _cmdCancelBasket;
            set
            {
                if (Equals(_cmdCancelBasket, value))
                    return;

                _cmdCancelBasket = value;
                OnPropertyChanged(nameof(cmdCancelBasket));
            }
        }

        /// <summary>
        /// Gets or sets the command for creating a line.
        /// </summary>
        public ICommand cmdCreateLine
        {
            get => _cmdCreateLine;
            set
            {
                if (Equals(_cmdCreateLine, value))
                    return;

                _cmdCreateLine = value;
                OnPropertyChanged(nameof(cmdCreateLine));
            }
        }

        /// <summary>
        /// Gets or sets the command to pin a basket item.
        /// </summary>
        public ICommand cmdPinBasket
        {
            get => _cmdPinBasket;
            set
            {
                if (Equals(_cmdPinBasket, value))
                    return;

                _cmdPinBasket = value;
                OnPropertyChanged(nameof(cmdPinBasket));
            }
        }

        /// <summary>
        /// Gets or sets the command to unpin the basket.
        /// </summary>
        public ICommand cmdUnPinBasket
        {
            get => _cmdUnPinBasket;
            set
            {
                if (Equals(_cmdUnPinBasket, value))
                    return;

                _cmdUnPinBasket = value;
                OnPropertyChanged(nameof(cmdUnPinBasket));
            }
        }

        /// <summary>
        /// Gets or sets the command to load line for a basket.
        /// </summary>
        public RelayCommand cmdLoadLineForBakset
        {
            get => _cmdLoadLineForBakset;
            set
            {
                if (Equals(_cmdLoadLineForBakset, value))
                    return;

                _cmdLoadLineForBakset = value;
                OnPropertyChanged(nameof(cmdLoadLineForBakset));
            }
        }

        /// <summary>
        /// Gets or sets the command to load a manual line for a basket.
        /// </summary>
        public RelayCommand cmdLoadManualLineForBakset
        {
            get => _cmdLoadManualLineForBakset;
            set
            {
                if (Equals(_cmdLoadManualLineForBakset, value))
                    return;

                _cmdLoadManualLineForBakset = value;
                OnPropertyChanged(nameof(cmdLoadManualLineForBakset));
            }
        }

        /// <summary>
        /// Gets or sets the command for indicating the completion of a task.
        /// </summary>
        public ICommand cmdDoneForTheday
        {
            get => _cmdDoneForTheday;
            set
            {
                if (Equals(_cmdDoneForTheday, value))
                    return;

                _cmdDoneForTheday = value;
                OnPropertyChanged(nameof(cmdDoneForTheday));
            }
        }

        /// <summary>
        /// Gets or sets the command to reject the fix.
        /// </summary>
        public ICommand cmdRejectFix
        {
            get => _cmdRejectFix;
            set
            {
                if (Equals(_cmdRejectFix, value))
                    return;

                _cmdRejectFix = value;
                OnPropertyChanged(nameof(cmdRejectFix));
            }
        }

        /// <summary>
        /// Gets or sets the command to resend the FIX message.
        /// </summary>
        public ICommand cmdResendFix
        {
            get => _cmdResendFix;
            set
            {
                if (Equals(_cmdResendFix, value))
                    return;

                _cmdResendFix = value;
                OnPropertyChanged(nameof(cmdResendFix));
            }
        }

        /// <summary>
        /// Gets or sets the command for creating an algorithm line.
        /// </summary>
        public ICommand cmdCreateAlgoLine
        {
            get => _cmdCreateAlgoLine;
            set
            {
                if (Equals(_cmdCreateAlgoLine, value))
                    return;

                _cmdCreateAlgoLine = value;
                OnPropertyChanged(nameof(cmdCreateAlgoLine));
            }
        }

        /// <summary>
        /// Gets or sets the command to accept or reject an action.
        /// </summary>
        public ICommand cmdAcceptReject
        {
            get => _cmdAcceptReject;
            set
            {
                if (Equals(_cmdAcceptReject, value))
                    return;

                _cmdAcceptReject = value;
                OnPropertyChanged(nameof(cmdAcceptReject));
            }
        }

        /// <summary>
        /// Gets or sets the command to staging.
        /// </summary>
        public RCommand<object> cmdToStg
        {
            get => _cmdToStg;
            set
            {
                if (Equals(_cmdToStg, value))
                    return;

                _cmdToStg = value;
                OnPropertyChanged(nameof(cmdToStg));
            }
        }

        /// <summary>
        /// Gets or sets the command for modifying the blue object.
        /// </summary>
        public RCommand<object> cmdModifyBlu
        {
            get => _cmdModifyBlu;
            set
            {
                if (Equals(_cmdModifyBlu, value))
                    return;

                _cmdModifyBlu = value;
                OnPropertyChanged(nameof(cmdModifyBlu));
            }
        }

        /// <summary>
        /// Gets or sets the command for canceling the blue operation.
        /// </summary>
        public RCommand<object> cmdCancelBlu
        {
            get => _cmdCancelBlu;
            set
            {
                if (Equals(_cmdCancelBlu, value))
                    return;

                _cmdCancelBlu = value;
                OnPropertyChanged(nameof(cmdCancelBlu));
            }
        }

        /// <summary>
        /// Gets or sets the command to manually fill the data.
        /// </summary>
        /// <value>
        /// The command to manually fill the data.
        /// </value>
        public RCommand<object> cmdManualFill
        {
            get => _cmdManualFill;
            set
            {
                if (Equals(_cmdManualFill, value))
                    return;

                _cmdManualFill = value;
                OnPropertyChanged(nameof(cmdManualFill));
            }
        }

        /// <summary>
        /// Gets or sets the command for customizing the basket group.
        /// </summary>
        public RCommand<object> cmdCustBsktGrp
        {
            get => _cmdCustBsktGrp;
            set
            {
                if (Equals(_cmdCustBsktGrp, value))
                    return;

                _cmdCustBsktGrp = value;
                OnPropertyChanged(nameof(cmdCustBsktGrp));
            }
        }

        /// <summary>
        /// Gets or sets the command to reassign the basket.
        /// </summary>
        public ICommand cmdReassignBasket
        {
            get => _cmdReassignBasket;
            set
            {
                if (Equals(_cmdReassignBasket, value))
                    return;

                _cmdReassignBasket = value;
                OnPropertyChanged(nameof(cmdReassignBasket));
            }
        }

        /// <summary>
        /// Gets or sets the command to reassign lines.
        /// </summary>
        public ICommand cmdReassignLines
        {
            get => _cmdReassignLines;
            set
            {
                if (Equals(_cmdReassignLines, value))
                    return;

                _cmdReassignLines = value;
                OnPropertyChanged(nameof(cmdReassignLines));
            }
        }

        /// <summary>
        /// Gets or sets the command for reassigning a basket to oneself.
        /// </summary>
        public ICommand cmdReassignBasketToSelf
        {
            get => _cmdReassignBasketToSelf;
            set
            {
                if (Equals(_cmdReassignBasketToSelf, value))
                    return;

                _cmdReassignBasketToSelf = value;
                OnPropertyChanged(nameof(cmdReassignBasketToSelf));
            }
        }

        /// <summary>
        /// Gets or sets the command for refreshing the timer.
        /// </summary>
        public ICommand cmdRefreshTimer
        {
            get => _cmdRefreshTimer;
            set
            {
                if (Equals(_cmdRefreshTimer, value))
                    return;

                _cmdRefreshTimer = value;
                OnPropertyChanged(nameof(cmdRefreshTimer));
            }
        }

        /// <summary>
        /// Gets or sets the command to upload manual fill data.
        /// </summary>
        public RCommand<object> cmdManualFillUpLoad
        {
            get => _cmdManualFillUpLoad;
            set
            {
                if (Equals(_cmdManualFillUpLoad, value))
                    return;

                _cmdManualFillUpLoad = value;
                OnPropertyChanged(nameof(cmdManualFillUpLoad));
            }
        }

        /// <summary>
        /// Gets or sets the command to stop accept and reject timer.
        /// </summary>
        public RelayCommand cmdStopAcceptRejectTimer
        {
            get => _cmdStopAcceptRejectTimer;
            set
            {
                if (Equals(_cmdStopAcceptRejectTimer, value))
                    return;

                _cmdStopAcceptRejectTimer = value;
                OnPropertyChanged(nameof(cmdStopAcceptRejectTimer));
            }
        }

        /// <summary>
        /// Gets or sets the command for placing a line.
        /// </summary>
        /// <value>
        /// The command for placing a line.
        /// </value>
        public RCommand<object> cmdPlaceLine
        {
            get => _cmdPlaceLine;
            set
            {
                if (Equals(_cmdPlaceLine, value))
                    return;

                _cmdPlaceLine = value;
                OnPropertyChanged(nameof(cmdPlaceLine));
            }
        }

        /// <summary>
        /// Gets or sets the command for modifying multi price.
        /// </summary>
        public RCommand<object> cmdMultiModifyPrice
        {
            get => _cmdMultiModifyPrice;
            set
            {
                if (Equals(_cmdMultiModifyPrice, value))
                    return;

                _cmdMultiModifyPrice = value;
                OnPropertyChanged(nameof(cmdMultiModifyPrice));
            }
        }

        /// <summary>
        /// Gets or sets the command for applying multi-price.
        /// </summary>
        public RelayCommand cmdMultiApplyPrice
        {
            get => _cmdMultiApplyPrice;
            set
            {
                if (Equals(_cmdMultiApplyPrice, value))
                    return;

                _cmdMultiApplyPrice = value;
                OnPropertyChanged(nameof(cmdMultiApplyPrice));
            }
        }

        public RelayCommand cmdBluSummary
        {
            get => _cmdBluSummary;
            set
            {
                if (Equals(_cmdBluSummary, value))
                    return;

                _cmdBluSummary = value;
                OnPropertyChanged(nameof(cmdBluSummary));
            }
        }

        public RCommand<object> cmdScripAlert
        {
            get => _cmdScripAlert;
            set
            {
                if (Equals(_cmdScripAlert, value))
                    return;

                _cmdScripAlert = value;
                OnPropertyChanged(nameof(cmdScripAlert));
            }
        }

        public RCommand<object> cmdBluScripAlert
        {
            get => _cmdBluScripAlert;
            set
            {
                if (Equals(_cmdBluScripAlert, value))
                    return;

                _cmdBluScripAlert = value;
                OnPropertyChanged(nameof(cmdBluScripAlert));
            }
        }

        public RCommand<object> cmdAcknowledge
        {
            get => _cmdAcknowledge;
            set
            {
                if (Equals(_cmdAcknowledge, value))
                    return;

                _cmdAcknowledge = value;
                OnPropertyChanged(nameof(cmdAcknowledge));
            }
        }

        /// <summary>
        /// Becomes true after cmdRefreshOnTimer_Executed sends its request, so the view can tell
        /// that a timed refresh went out.
        /// </summary>
        public bool bTimerReqSent
        {
            get => _bTimerReqSent;
            set
            {
                if (_bTimerReqSent == value)
                    return;
                _bTimerReqSent = value;
                OnPropertyChanged(nameof(bTimerReqSent));
            }
        }

        public bool bRefresh
        {
            get => _bRefresh;
            set
            {
                if (_bRefresh == value)
                    return;
                _bRefresh = value;
                OnPropertyChanged(nameof(bRefresh));
            }
        }

        /// <summary>
        /// Holds the time of the last timed refresh as HH:mm:ss text formatted with the invariant
        /// culture.
        /// </summary>
        public string LastRefreshTime
        {
            get => _lastRefreshTime;
            set
            {
                if (string.Equals(_lastRefreshTime, value, StringComparison.Ordinal))
                    return;

                _lastRefreshTime = value;
                OnPropertyChanged(nameof(LastRefreshTime));
            }
        }

        public RelayCommand cmdToggleSwitch
        {
            get => _cmdToggleSwitch;
            set
            {
                if (Equals(_cmdToggleSwitch, value))
                    return;

                _cmdToggleSwitch = value;
                OnPropertyChanged(nameof(cmdToggleSwitch));
            }
        }

        public RelayCommand cmdAcceptRejectFixBasketForSelf
        {
            get => _cmdAcceptRejectFixBasketForSelf;
            set
            {
                if (Equals(_cmdAcceptRejectFixBasketForSelf, value))
                    return;

                _cmdAcceptRejectFixBasketForSelf = value;
                OnPropertyChanged(nameof(cmdAcceptRejectFixBasketForSelf));
            }
        }

        public RelayCommand cmdModifyPendingFixWO
        {
            get => _cmdModifyPendingFixWO;
            set
            {
                if (Equals(_cmdModifyPendingFixWO, value))
                    return;

                _cmdModifyPendingFixWO = value;
                OnPropertyChanged(nameof(cmdModifyPendingFixWO));
            }
        }

        public RelayCommand cmdCancelPendingFixWO
        {
            get => _cmdCancelPendingFixWO;
            set
            {
                if (Equals(_cmdCancelPendingFixWO, value))
                    return;

                _cmdCancelPendingFixWO = value;
                OnPropertyChanged(nameof(cmdCancelPendingFixWO));
            }
        }

        public RelayCommand cmdAcceptRejectFixAlgoBasketForSelf
        {
            get => _cmdAcceptRejectFixAlgoBasketForSelf;
            set
            {
                if (Equals(_cmdAcceptRejectFixAlgoBasketForSelf, value))
                    return;

                _cmdAcceptRejectFixAlgoBasketForSelf = value;
                OnPropertyChanged(nameof(cmdAcceptRejectFixAlgoBasketForSelf));
            }
        }

        public RelayCommand cmdModifyPendingFixAlgo
        {
            get => _cmdModifyPendingFixAlgo;
            set
            {
                if (Equals(_cmdModifyPendingFixAlgo, value))
                    return;

                _cmdModifyPendingFixAlgo = value;
                OnPropertyChanged(nameof(cmdModifyPendingFixAlgo));
            }
        }

        public RelayCommand cmdCancelPendingFixAlgo
        {
            get => _cmdCancelPendingFixAlgo;
            set
            {
                if (Equals(_cmdCancelPendingFixAlgo, value))
                    return;

                _cmdCancelPendingFixAlgo = value;
                OnPropertyChanged(nameof(cmdCancelPendingFixAlgo));
            }
        }

        public RelayCommand cmdSetFilterWorking
        {
            get => _cmdSetFilterWorking;
            set
            {
                if (Equals(_cmdSetFilterWorking, value))
                    return;

                _cmdSetFilterWorking = value;
                OnPropertyChanged(nameof(cmdSetFilterWorking));
            }
        }

        public RelayCommand cmdSetFilterComplete
        {
            get => _cmdSetFilterComplete;
            set
            {
                if (Equals(_cmdSetFilterComplete, value))
                    return;

                _cmdSetFilterComplete = value;
                OnPropertyChanged(nameof(cmdSetFilterComplete));
            }
        }

        public RelayCommand cmdSetFilterAll
        {
            get => _cmdSetFilterAll;
            set
            {
                if (Equals(_cmdSetFilterAll, value))
                    return;

                _cmdSetFilterAll = value;
                OnPropertyChanged(nameof(cmdSetFilterAll));
            }
        }

        public RelayCommand cmdClearFilter
        {
            get => _cmdClearFilter;
            set
            {
                if (Equals(_cmdClearFilter, value))
                    return;

                _cmdClearFilter = value;
                OnPropertyChanged(nameof(cmdClearFilter));
            }
        }

        public RelayCommand cmdUserCustomize
        {
            get => _cmdUserCustomize;
            set
            {
                if (Equals(_cmdUserCustomize, value))
                    return;

                _cmdUserCustomize = value;
                OnPropertyChanged(nameof(cmdUserCustomize));
            }
        }

        public RelayCommand cmdCovertDayToGTC
        {
            get => _cmdCovertDayToGTC;
            set
            {
                if (Equals(_cmdCovertDayToGTC, value))
                    return;

                _cmdCovertDayToGTC = value;
                OnPropertyChanged(nameof(cmdCovertDayToGTC));
            }
        }

        public RelayCommand cmdCovertGTCToDAY
        {
            get => _cmdCovertGTCToDAY;
            set
            {
                if (Equals(_cmdCovertGTCToDAY, value))
                    return;

                _cmdCovertGTCToDAY = value;
                OnPropertyChanged(nameof(cmdCovertGTCToDAY));
            }
        }

        public RelayCommand cmdAggregatedBluFills
        {
            get => _cmdAggregatedBluFills;
            set
            {
                if (Equals(_cmdAggregatedBluFills, value))
                    return;

                _cmdAggregatedBluFills = value;
                OnPropertyChanged(nameof(cmdAggregatedBluFills));
            }
        }

        public RelayCommand cmdBluHistory
        {
            get => _cmdBluHistory;
            set
            {
                if (Equals(_cmdBluHistory, value))
                    return;

                _cmdBluHistory = value;
                OnPropertyChanged(nameof(cmdBluHistory));
            }
        }
        public RelayCommand cmdHold
        {
            get => _cmdHold;
            set
            {
                if (Equals(_cmdHold, value))
                    return;

                _cmdHold = value;
                OnPropertyChanged(nameof(cmdHold));
            }
        }

        public RelayCommand cmdUnhold
        {
            get => _cmdUnhold;
            set
            {
                if (Equals(_cmdUnhold, value))
                    return;

                _cmdUnhold = value;
                OnPropertyChanged(nameof(cmdUnhold));
            }
        }

        public RelayCommand cmdHoldUnholdShortcut
        {
            get => _cmdHoldUnholdShortcut;
            set
            {
                if (Equals(_cmdHoldUnholdShortcut, value))
                    return;

                _cmdHoldUnholdShortcut = value;
                OnPropertyChanged(nameof(cmdHoldUnholdShortcut));
            }
        }
        public RCommand<object> cmdVWAPStatistics
        {
            get => _cmdVWAPStatistics;
            set
            {
                if (Equals(_cmdVWAPStatistics, value))
                    return;

                _cmdVWAPStatistics = value;
                OnPropertyChanged(nameof(cmdVWAPStatistics));
            }
        }
        /// <summary>
        /// Compared and stored as a plain int; the setter places no limit on its range.
        /// </summary>
        public int IsGlobalPause
        {
            get => _isGlobalPause;
            set
            {
                if (_isGlobalPause == value)
                    return;

                _isGlobalPause = value;
                OnPropertyChanged(nameof(IsGlobalPause));
            }
        }

        public string GlobalPauseTooltip
        {
            get => _globalPauseTooltip;
            set
            {
                if (string.Equals(_globalPauseTooltip, value, StringComparison.Ordinal))
                    return;

                _globalPauseTooltip = value;
                OnPropertyChanged(nameof(GlobalPauseTooltip));
            }
        }

        /// <summary>
        /// Target of the three filter commands, each passing exactly one true flag.
        /// </summary>
        public void cmdSetFilter(bool working, bool complete, bool all)
        {
        }

        public void cmdPlaceLine_Executed(object obj)
        {
            // The command parameter wins when it is a line; otherwise the handler falls back to
            // SelectedLineItem, and with neither it does nothing.
            LineBookItem line = obj as LineBookItem;
            if (line != null)
            {
                // The line must pass CanAllocateLine with these flag values before any order page
                // opens; a failed check returns quietly here.
                if (DataValidator.CanAllocateLine(line, true, true, false, false, false) == false)
                {
                    return;
                }

                // NFO lines use the four-argument overload of InvokeOrderPage1_BLU, and other
                // segments use the three-argument one. The second argument is true only for buy
                // ("BUY") lines.
                if (line.ExchSeg == MilaBex.NorenConstants.Exchange.NFO.ToString())
                {
                    // Ordinal, case-sensitive compare with "BUY": any other value, including "B"
                    // or "buy", opens the order page as a sell.
                    if (line.TransType == "BUY")
                    {
                        UFT_Invoker.InvokeOrderPage1_BLU(line, true, false, false);
                    }
                    else
                    {
                        UFT_Invoker.InvokeOrderPage1_BLU(line, false, false, false);
                    }
                }
                else
                {
                    if (line.TransType == "BUY")
                    {
                        UFT_Invoker.InvokeOrderPage1_BLU(line, true, false);
                    }
                    else
                    {
                        UFT_Invoker.InvokeOrderPage1_BLU(line, false, false);
                    }
                }
            }
            else if (SelectedLineItem != null)
            {
                // Same allocation check and NFO/other split as above, applied to the selected line
                // when the parameter is not a LineBookItem.
                if (DataValidator.CanAllocateLine(SelectedLineItem, true, true, false, false, false) == false)
                {
                    return;
                }


                if (SelectedLineItem.ExchSeg == MilaBex.NorenConstants.Exchange.NFO.ToString())
                {
                    if (SelectedLineItem.TransType == "BUY")
                    {
                        UFT_Invoker.InvokeOrderPage1_BLU(SelectedLineItem, true, false, false);
                    }
                    else
                    {
                        UFT_Invoker.InvokeOrderPage1_BLU(SelectedLineItem, false, false, false);
                    }
                }
                else
                {
                    if (SelectedLineItem.TransType == "BUY")
                    {
                        UFT_Invoker.InvokeOrderPage1_BLU(SelectedLineItem, true, false);
                    }
                    else
                    {
                        UFT_Invoker.InvokeOrderPage1_BLU(SelectedLineItem, false, false);
                    }
                }
            }
        }

        /// <summary>
        /// Attaches the view: every handler that reads obk depends on this call. It also loads the
        /// FilterInterface setting into bShowWorkingBlu, passing false as the fallback value.
        /// </summary>
        public void cmdModifyBlu_Executed(OpenBluBook top)
        {
            obk = top;
            bShowWorkingBlu = NorenStores.settingsStore.GetValue(UFTConstants.FilterInterface, false);
        }

        /// <summary>
        /// Sends a FIX rejection for the selected basket using its account, user and ClOrdId; the
        /// answer comes back through broker callbacks such as cmdFixRejected_Executed.
        /// </summary>
        public void cmdRejectFix_Executed()
        {
            if (SelectedItem == null)
                return;

            BluOrdBroker.SendFixRejectionOrder(new FixRejectionParams
            {
                AcctId = SelectedItem.AccId,
                UserId = SelectedItem.UserId,
                ClOrdId = SelectedItem.ClOrdId
            });
        }

        /// <summary>
        /// Builds the same FixRejectionParams as the rejection above, but sends it through
        /// ResendFixOrders.
        /// </summary>
        public void cmdResendFix_Executed()
        {
            if (SelectedItem == null)
                return;

            BluOrdBroker.ResendFixOrders(new FixRejectionParams
            {
                AcctId = SelectedItem.AccId,
                UserId = SelectedItem.UserId,
                ClOrdId = SelectedItem.ClOrdId
            });
        }

        /// <summary>
        /// Walks the shared basket list and asks for line owner details for each basket with
        /// AllocatedQty above zero; baskets with zero or negative allocation are skipped.
        /// </summary>
        public void RequestAllocatedBasketLines()
        {
            if (BluBookBasketList.Count > 0)
            {
                foreach (BluBookItem item in BluBookBasketList)
                {
                    if (item.AllocatedQty > 0)
                    {
                        BasketOrderAck baskAck = new BasketOrderAck();
                        // BasketOrdId must be a decimal string that fits in ulong; otherwise
                        // ulong.Parse throws and stops the loop for the remaining baskets.
                        baskAck.BasketOrderId = ulong.Parse(item.BasketOrdId);
                        // Here the extra byte payload is just the ASCII basket id. Other callers
                        // of BluGetLineDetails append a suffix (CreateNewLine, modifyLine or
                        // Reassign plus a count) to the same id.
                        BluReqBroker.BluGetLineDetails(NorenStores.NorenBlu_Handler.FHandle_Blu_LineOwnerDetails,
                            baskAck.BasketOrderId, Encoding.ASCII.GetBytes(baskAck.BasketOrderId.ToString()));
                    }
                }
            }
        }

        /// <summary>
        /// The parameter is ignored; cancellation works on the rows selected in the grid.
        /// </summary>
        public void cmdCancelBlu_Executed(object obj)
        {
            cmdCancelBasket_Executed();
        }

        /// <summary>
        /// Dispatches on the row type: a basket goes to the manual-fill modify path, a line to the
        /// modify-line window, and anything else (including a sub-line or null) gets a warning.
        /// </summary>
        public void cmdModifyBlu_Executed(object obj)
        {
            if (obj is BluBookItem)
            {
                cmdManualFillSend();
                return;
            }

            if (obj is LineBookItem)
            {
                cmdModifySelectedLine_Executed();
                return;
            }

            UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.Warning, BrineLor.SelectBasketOrLine, NorenConstants.IconType.Warning);
        }

        /// <summary>
        /// Ignores its parameter and calls the BluBookItem overload, which overload resolution
        /// picks because SelectedItem is typed BluBookItem.
        /// </summary>
        public void cmdManualFill_Executed(object obj)
        {
            if (SelectedItem == null)
                return;

            cmdManualFill_Executed(SelectedItem);
        }

        private void cmdCustBsktGrp_Executed(object obj)
        {
            // The window receives the live SelectedItems collection itself, not a copy made here.
            NorenStores.uft_GCommands.OpenWindow(BrineLor.CustomBasketGroup, new object[] { SelectedItems });
        }

        /// <summary>
        /// FIX-linked baskets (same test as the SelectedItem setter) block the upload. With no
        /// basket selected, the upload still runs.
        /// </summary>
        public void cmdManualFillUpLoad_Executed(object obj)
        {
            if (SelectedItem != null)
            {
                if (SelectedItem.BasketLogic == AllEnums.BasketLogic.FIXAlgoChild.ToString() ||
                    SelectedItem.BasketLogic == AllEnums.BasketLogic.FIXAlgo.ToString() ||
                    SelectedItem.BasketLogic == AllEnums.BasketLogic.FIXWorkingOrder.ToString() ||
                    SelectedItem.BasketLogic == NorenConstants.OrderSource.C.ToString() &&
                    SelectedItem.NOE == AllEnums.NOEString.Confirmed.ToString())
                {
                    return;
                }
            }

            NorenStores.bluActions.UploadMcxOrders();
        }

        /// <summary>
        /// Works on SelectedItem rather than its item argument, and needs the block-trading
        /// reassign check to pass before a window opens.
        /// </summary>
        public void cmdManualFill_Executed(BluBookItem item)
        {
            if (SelectedItem == null)
                return;

            if (!DataValidator.GetBlockTradingDisabilitiesReassign(SelectedItem, true))
                return;

            // NFO baskets get the NFO manual fill window; every other exchange segment gets the
            // general one.
            if (SelectedItem.ExchSeg == MilaBex.NorenConstants.Exchange.NFO.ToString())
            {
                NorenStores.uft_GCommands.OpenWindow(BrineLor.ExeNFOManlFIll, new object[] { SelectedItem });
            }
            else
            {
                NorenStores.uft_GCommands.OpenWindow(BrineLor.MnMnlFil, new object[] { SelectedItem });
            }
        }

        /// <summary>
        /// Opens the line modify window with the flags (false, true).
        /// cmdModifySelectedLine_Executed uses (true, false) and cmdCreateLine_Executed (false,
        /// false) with a basket.
        /// </summary>
        public void cmdModifyPendingFixWO_Executed(LineBookItem data)
        {
            if (SelectedLineItem == null)
                return;

            if (!DataValidator.GetBlockTradingDisabilitiesLine(SelectedLineItem, true))
                return;

            NorenStores.uft_GCommands.OpenWindow(BrineLor.MODFLStr, new object[] { SelectedLineItem, false, true });
        }

        public void cmdManualFillSend()
        {
            string msg = string.Empty;
            if (SelectedItem == null)
                return;

            // Set true only when TransType is exactly "B"; the value is passed to the window as
            // its second argument.
            bool isBuyTransType = SelectedItem.TransType == "B";

            // CanModifyBasket may fill msg, but msg is not shown here; a failed check simply
            // returns.
            if (!DataValidator.CanModifyBasket(SelectedItem, ref msg, true))
                return;

            // Determine the action to use based on the type of option:
            if (SelectedItem?.ScripInfo?.ScripInfo?.OptionType == NorenConstants.OptionType.PE.ToString())
            {
                // PE options open the NFO PE manual fill book; all other baskets, including those
                // without scrip info, open CreateManlFIllBook.
                NorenStores.uft_GCommands.OpenWindow(BrineLor.NFOPEManualFillBook, new object[] { SelectedItem, isBuyTransType, true, false });
            }
            else
            {
                NorenStores.uft_GCommands.OpenWindow(BrineLor.CreateManlFIllBook, new object[] { SelectedItem, isBuyTransType, true, false });
            }
            // Runs right after the window open call returns, refreshing the fill cells of this
            // basket in the shared store.
            NorenStores.bluStore.UpdateFillCells(SelectedItem.BasketOrdId);
        }

        /// <summary>
        /// Returns the list itself, so callers see and can change the exact list the reassign
        /// commands built.
        /// </summary>
        public List<BluBookItem> getBasketsToReassign()
        {
            return BasketsToReassign;
        }

        public List<LineBookItem> getLinesToReassign()
        {
            return LinesToReassign;
        }

        public List<BluBookItem> BasketsToReassign
        {
            get => _basketsToReassign;
            set
            {
                if (Equals(_basketsToReassign, value))
                    return;
                _basketsToReassign = value;
                OnPropertyChanged(nameof(BasketsToReassign));
            }
        }

        public List<LineBookItem> LinesToReassign
        {
            get => _linesToReassign;
            set
            {
                if (Equals(_linesToReassign, value))
                    return;
                _linesToReassign = value;
                OnPropertyChanged(nameof(LinesToReassign));
            }
        }

        public void cmdReassignBasketToSelf_Executed()
        {
            // A fresh list each time, so baskets from an earlier reassign are never carried over.
            BasketsToReassign = new List<BluBookItem>();

            IList<GridRowInfo> selectedBaskets = obk.bookView.GetSelectedRows();
            string msg = string.Empty;

            if (selectedBaskets == null || selectedBaskets.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.Error, BrineLor.MnuSelectLines, NorenConstants.IconType.Hand);
                return;
            }

            // The create-basket window is created once and kept in NorenWindows for reuse.
            if (NorenStores.NorenWindows.bluCreateBasketWindow == null)
            {
                NorenStores.NorenWindows.bluCreateBasketWindow = new BluCreateBaksetWindow();
            }

            foreach (GridRowInfo row in selectedBaskets)
            {
                // Passing true to the validator is the self-reassign variant;
                // cmdReassignBasket_Executed passes false. msg keeps the last message the
                // validator wrote.
                if (row.Row is BluBookItem item && DataValidator.GetBlockTradingDisabilitiesReassign(item, ref msg, true))
                {
                    BasketsToReassign.Add(item);
                }
            }

            // With one row selected, the validator's own message explains the failure; with
            // several, a generic message is shown instead.
            if (BasketsToReassign.Count == 0)
            {
                if (selectedBaskets.Count == 1)
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.Error, msg, NorenConstants.IconType.Hand);
                }
                else
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.Error, BrineLor.ModifyBsktQty, NorenConstants.IconType.Hand);
                }
                return;
            }

            if (BasketsToReassign.Count > 0)
            {
                // Self-reassign sends the requests at once, while the plain reassign command opens
                // a window first.
                cmdReassignBasket_Executed_Internal(true);
            }
        }

        public void cmdReassignBasket_Executed_Internal(bool showErrorMessage)
        {
            OmsProtos.BasketOrderParams newBaskOrder;
            string msg = string.Empty;
            SyreVex.ScripData data;
            long userStamp;
            long epochSeconds;

            // One modify-assigned-user request goes out per basket in BasketsToReassign, each
            // given the logged-in user as the new owner.
            foreach (BluBookItem item in getBasketsToReassign())
            {
                data = null;
                userStamp = 0;
                epochSeconds = 0;

                // A basket without scrip info is logged and skipped. Its message stays in msg and
                // is shown as an error box after the loop.
                if (item.ScripInfo == null)
                {
                    msg = $"Unable to Create {item.ExchSeg}:{item.TradSym} Basket";
                    UFT_Helper.ShowLogMessage(msg, string.Empty, NorenConstants.LogMsgType.Info);
                    continue;
                }

                data = item.ScripInfo.ScripInfo;
                // A basket whose inner ScripData is null is skipped silently: no log entry and no
                // change to msg.
                if (data == null)
                    continue;

                newBaskOrder = new OmsProtos.BasketOrderParams();

                epochSeconds = DateTimeOffset.Now.ToUnixTimeSeconds();
                userStamp = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                // Keeps the digits of the millisecond time past the length of the seconds time and
                // scales them to nanoseconds. Example: a 10-digit seconds value and a 13-digit
                // milliseconds value ending in 045 give "045", parsed as 45, times 1,000,000 =
                // 45,000,000. The two Now readings are taken separately.
                userStamp = long.Parse(userStamp.ToString().Substring(epochSeconds.ToString().Length)) * 1000000;

                if (item.ExchSeg == MilaBex.NorenConstants.Exchange.NFO.ToString())
                {
                    // NFO requests carry the scrip's UniqueKey and the item's Segment; other
                    // segments use the trading symbol and leave Segment unset.
                    newBaskOrder.TradingSymbol = item.ScripInfo.ScripInfo.UniqueKey;
                    newBaskOrder.Segment = item.Segment;
                }
                else
                {
                    newBaskOrder.TradingSymbol = item.ScripInfo.Trading_Symbol;
                }

                newBaskOrder.ExchSeg = item.ExchSeg;
                // The request carries the single-letter side (B/S), while book items store the
                // spelled-out one.
                newBaskOrder.TransType = item.TransType == "BUY" ? "B" : "S";
                newBaskOrder.PriceType = item.PriceType.ToString();
                newBaskOrder.OrdSrc = NorenConstants.OrderSource.C.ToString();
                newBaskOrder.BasketOrderId = ulong.Parse(item.BasketOrdId);
                // Quantity goes through GetActualQty with the scrip data rather than being copied
                // as stored.
                newBaskOrder.QtyToFill = UFT_Convertor.GetActualQty(item.Qtytofill, data);
                newBaskOrder.BasketInitiatorUserId = item.BktInitiatorUserId;
                newBaskOrder.AcctId = item.AccId;
                newBaskOrder.UserId = item.UserId;
                newBaskOrder.BasketOwnerUserId = NorenStores.userData.LoggedInUser;
                newBaskOrder.OrdRemarks = item.OrdRemarks;
                newBaskOrder.ClOrdId = item.ClOrdId;
                newBaskOrder.OrgClOrdId = item.OrgClOrdId;
                newBaskOrder.NorenTimeStamp = (ulong)epochSeconds;
                newBaskOrder.NorenNsecs = (ulong)userStamp;
                newBaskOrder.OrdDuration = item.OrderDur.ToString();
                newBaskOrder.BasketLogic = item.BasketLogic;

                // A zero price is not converted and PriceToFill keeps the default of a new
                // BasketOrderParams; any other price is converted from rupees to paisa with the
                // scrip data.
                if (item.PriceTofill != 0)
                {
                    newBaskOrder.PriceToFill = MilaBex.PriceConvertor.ConvertRupeesToPaisa(item.PriceTofill, data);
                }

                BluOrdBroker.BluModifyBasketAssignedUser(NorenStores.NorenBlu_Handler.OnReassignReply, newBaskOrder);

                // The basket is updated in the store under the FillRemove prefix plus its id right
                // after the request is sent, without waiting for OnReassignReply.
                NorenStores.bluStore.UpdateBasket(BrineLor.FillRemove + item.BasketOrdId, true, false);
            }

            // msg is only written when a basket lacks scrip info, so this box names the last such
            // basket. It has no owner window, unlike the other boxes here.
            if (!string.IsNullOrEmpty(msg))
            {
                UFT_Helper.ShowMessageBox(null, BrineLor.Error, msg, NorenConstants.IconType.Hand);
                return;
            }
        }

        /// <summary>
        /// Collects the grid's baskets that pass the reassign check (validator flag false) and
        /// opens the reassign window; nothing is sent from here.
        /// </summary>
        public void cmdReassignBasket_Executed()
        {
            BasketsToReassign = new List<BluBookItem>();

            IList<GridRowInfo> selectedBaskets = obk.bookView.GetSelectedRows();
            string msg = string.Empty;

            if (selectedBaskets == null || selectedBaskets.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.Error, BrineLor.MnuSelectLines, NorenConstants.IconType.Hand);
                return;
            }

            if (NorenStores.NorenWindows.bluCreateBasketWindow == null)
            {
                NorenStores.NorenWindows.bluCreateBasketWindow = new BluCreateBaksetWindow();
            }

            foreach (GridRowInfo row in selectedBaskets)
            {
                if (row.Row is BluBookItem item)
                {
                    if (DataValidator.GetBlockTradingDisabilitiesReassign(item, ref msg, false))
                    {
                        BasketsToReassign.Add(item);
                    }
                }
            }

            if (BasketsToReassign.Count == 0)
            {
                if (selectedBaskets.Count == 1)
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.Error, msg, NorenConstants.IconType.Hand);
                }
                else
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.Error, BrineLor.ModifyBsktQty, NorenConstants.IconType.Hand);
                }
                return;
            }

            if (BasketsToReassign.Count > 0)
            {
                // The collected baskets stay in BasketsToReassign, where getBasketsToReassign
                // returns them to later steps.
                NorenStores.uft_GCommands.OpenWindow(BrineLor.Reassignlinesheader, new object[] { false, false });
            }
        }

        /// <summary>
        /// Requests line owner details for each selected basket, tagging each request with the
        /// basket id, the Reassign text and the total selected row count.
        /// </summary>
        public void cmdReassignLines_Executed()
        {
            IList<GridRowInfo> selectedBaskets = obk.bookView.GetSelectedRows();

            if (selectedBaskets == null || selectedBaskets.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.Error, BrineLor.MnuSelectLines, NorenConstants.IconType.Hand);
                return;
            }


            foreach (GridRowInfo row in selectedBaskets)
            {
                if (row.Row is BluBookItem basketItem)
                {
                    // The count is taken over all selected rows, including non-basket rows that
                    // the loop skips. Example: basket 500 with three rows selected sends "500" +
                    // BrineLor.Reassign + "3" as ASCII bytes.
                    BluReqBroker.BluGetLineDetails(NorenStores.NorenBlu_Handler.FHandle_Blu_LineOwnerDetails,
                        ulong.Parse(basketItem.BasketOrdId),
                        Encoding.ASCII.GetBytes(basketItem.BasketOrdId + BrineLor.Reassign
                            + selectedBaskets.Count.ToString()));
                }
            }
        }

        public void cmdCancelBasket_Executed()
        {
            // The grid's selected rows go to CancelBaskets as they are, including null or empty
            // selections.
            NorenStores.bluActions.CancelBaskets(obk.bookView.GetSelectedRows());
        }

        public void cmdCovertDayToGTC_Executed()
        {
            IList<GridRowInfo> selectedBaskets = obk.bookView.GetSelectedRows();
            // true converts DAY baskets to GTC; cmdCovertGTCToDAY_Executed passes false for the
            // reverse.
            NorenStores.bluActions.ModifyBasketDuration(selectedBaskets, true);
        }

        public void cmdCovertGTCToDAY_Executed()
        {
            IList<GridRowInfo> selectedBaskets = obk.bookView.GetSelectedRows();
            NorenStores.bluActions.ModifyBasketDuration(selectedBaskets, false);
        }

        public void cmdAggregatedBluFills_Executed()
        {
            // Hands SelectedItem over directly, with no selection check in this method.
            NorenStores.bluActions.AnalyseAggregatedFills(SelectedItem);
        }

        public void cmdBluHistory_Executed()
        {
            if (SelectedItem == null)
                return;

            NorenStores.uft_GCommands.OpenWindow(BrineLor.BluHistory, new object[] { SelectedItem });
        }

        public void cmdVWAPStatistics_Executed(object obj)
        {
            if (SelectedItem == null)
                return;

            NorenStores.uft_GCommands.OpenWindow(BrineLor.VWAPStatistics, new object[] { SelectedItem });
        }

        /// <summary>
        /// Asks the server for a basket's line details and tags the request with why it is needed:
        /// a new line when newLine is true, a line modification otherwise.
        /// </summary>
        public void cmdLoadLineForBakset_Executed(bool newLine)
        {
            if (SelectedItem == null)
                return;

            byte[] excpData;

            if (newLine)
            {
                // Creating a new line is refused for FIX-linked baskets, using the same condition
                // as the SelectedItem setter; loading for modification has no such check.
                if (SelectedItem.BasketLogic == AllEnums.BasketLogic.FIXAlgoChild.ToString() ||
                    SelectedItem.BasketLogic == AllEnums.BasketLogic.FIXAlgo.ToString() ||
                    SelectedItem.BasketLogic == AllEnums.BasketLogic.FIXWorkingOrder.ToString() ||
                    SelectedItem.BasketLogic == NorenConstants.OrderSource.C.ToString() &&
                    SelectedItem.NOE == AllEnums.NOEString.Confirmed.ToString())
                {
                    return;
                }
                excpData = Encoding.ASCII.GetBytes(SelectedItem.BasketOrdId + BrineLor.CreateNewLine);
            }
            else
            {
                excpData = Encoding.ASCII.GetBytes(SelectedItem.BasketOrdId + BrineLor.modifyLine);
            }

            // The tag bytes are the basket id followed by a BrineLor suffix, sent with the request
            // to the LineOwnerDetails handler.
            BluReqBroker.BluGetLineDetails(NorenStores.NorenBlu_Handler.FHandle_Blu_LineOwnerDetails, ulong.Parse(SelectedItem.BasketOrdId), excpData);
        }


        /// <summary>
        /// Keyboard shortcut for hold/unhold: exactly one basket must be selected, and the user
        /// must confirm.
        /// </summary>
        public void cmdHoldUnholdShortcut_Executed()
        {
            IList<GridRowInfo> selectedBaskets = obk.bookView.GetSelectedRows();

            if (selectedBaskets == null || selectedBaskets.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.Error, BrineLor.MnuSelectBskt, NorenConstants.IconType.Hand);
                return;
            }

            if (selectedBaskets.Count > 1)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.Error, BrineLor.SingleSelection, NorenConstants.IconType.Hand);
                return;
            }

            // The message box returns an int; any result other than 1 abandons the action.
            if (UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.ReleaseBskt, BrineLor.RemoveBaske,
                    NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Question, true, string.Empty) != 1)
                return;

            NorenStores.bluActions.HoldUnholdBaskets(selectedBaskets);
        }

        public void cmdHold_Executed(bool convertToHold)
        {
            IList<GridRowInfo> selectedBaskets = obk.bookView.GetSelectedRows();

            if (selectedBaskets == null || selectedBaskets.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.Error, BrineLor.MnuSelectBskt, NorenConstants.IconType.Hand);
                return;
            }

            if (selectedBaskets.Count > 1)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.Error, BrineLor.SingleSelection, NorenConstants.IconType.Hand);
                return;
            }

            // The prompt text depends on the direction, but both directions end in the same
            // HoldUnholdBaskets call. The direction is not passed to it.
            if (convertToHold)
            {
                if (UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.ReleaseBskt, BrineLor.msgHold,
                        NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Question, true, string.Empty) != 1)
                    return;
            }
            else if (UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.ReleaseBskt, BrineLor.msgUnhold,
                         NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Question, true, string.Empty) != 1)
            {
                return;
            }

            // The selected rows go to HoldUnholdBaskets as they are; the store decides the
            // resulting state.
            NorenStores.bluActions.HoldUnholdBaskets(selectedBaskets);
        }

        /// <summary>
        /// Requests basket updates on the refresh timer.
        /// </summary>
        public void cmdRefreshOnTimer_Executed()
        {
            // The timed variant of cmdRefreshTimer_Executed: it requests basket updates only and
            // does not ask for pending assigned baskets.
            BluReqBroker.BluGetBasketOrderUpdateForUserOnTimer(NorenStores.NorenBlu_Handler.FHandle_Blu_TriggerPopUpMsg_Broadcast, null);

            // Store the time of the last refresh
            LastRefreshTime = DateTime.Now.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
            // Marks that a timed request went out; the flag is only raised here and not reset in
            // this class.
            bTimerReqSent = true;
        }

        public void cmdLoadLineForBakset_Executed()
        {
            // Parameterless form used when loading lines to modify.
            cmdLoadLineForBakset_Executed(false);
        }

        public void cmdCreateLine_Executed()
        {
            if (SelectedItem == null)
                return;

            // FIXWorkingOrder, FIXAlgo and FIXAlgoChild baskets get no line window. Unlike the
            // other FIX checks, this test does not look at source C with Confirmed NOE.
            if (SelectedItem.BasketLogic != AllEnums.BasketLogic.FIXWorkingOrder.ToString() &&
                SelectedItem.BasketLogic != AllEnums.BasketLogic.FIXAlgo.ToString() &&
                SelectedItem.BasketLogic != AllEnums.BasketLogic.FIXAlgoChild.ToString())
            {
                if (!DataValidator.CanAllocateBasket(SelectedItem, true, false, false))
                    return;

                // Opens the line window for the basket with flags (false, false), after
                // CanAllocateBasket passes.
                NorenStores.uft_GCommands.OpenWindow(BrineLor.MODFLStr, new object[] { SelectedItem, false, false });
            }
        }

        public void cmdBluSummary_Executed()
        {
            // Passes the whole multi-selection, which may be empty.
            NorenStores.bluActions.ShowSummary(SelectedItems);
        }

        public void cmdScripAlert_Executed(object obj)
        {
            if (SelectedItem == null)
                return;

            NorenStores.uft_GCommands.OpenWindow(BrineLor.BluScripAlert__, new object[] { SelectedItem });
        }

        /// <summary>
        /// Clears the alert flag on every selected basket that has one raised and logs each basket
        /// id; baskets without a raised alert are left untouched.
        /// </summary>
        public void cmdAcknowledge_Executed(object obj)
        {
            if (SelectedItems == null || SelectedItems.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.Error, BrineLor.SelectBsktAlert, NorenConstants.IconType.Hand);
                return;
            }

            foreach (BluBookItem basket in SelectedItems)
            {
                if (basket != null && basket.IsBluAlertTriggered == true)
                {
                    basket.IsBluAlertTriggered = false;
                    UFT_Helper.ShowLogMessage(BrineLor.MsgBluScrpAlertTooltip + basket.BasketOrdId, string.Empty, NorenConstants.LogMsgType.Info);
                }
            }
        }

        /// <summary>
        /// Copies the non-null selected baskets, opens the alert window, resets the shared alert
        /// view model and loads each basket into it, in that order.
        /// </summary>
        public void cmdBluScripAlert_Executed(object obj)
        {
            List<BluBookItem> basket = new List<BluBookItem>();

            if (SelectedItems == null || SelectedItems.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.Error, BrineLor.SelectBsktAlert, NorenConstants.IconType.Hand);
                return;
            }

            foreach (BluBookItem item in SelectedItems)
            {
                if (item != null)
                {
                    basket.Add(item);
                }
            }

            // The shared alert view model is created lazily and reused, so values from an earlier
            // use are cleared below before new baskets are added.
            if (NorenStores.bluScripAlertVM == null)
            {
                NorenStores.bluScripAlertVM = new BluScripAlertVM();
            }

            // The view model may already be created at this point even when no usable basket is
            // found.
            if (basket.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.Error, BrineLor.AddSelect, NorenConstants.IconType.Hand);
                return;
            }
            // The window is opened before the view model is cleared and filled.
            NorenStores.uft_GCommands.OpenWindow(BrineLor.BluAlAct, null);
            NorenStores.bluScripAlertVM.ClearAllValuesOnBluScreen();
            NorenStores.bluScripAlertVM.WinTitle = BrineLor.Blusafs;
            foreach (BluBookItem item in basket)
            {
                if (item != null)
                {
                    NorenStores.bluScripAlertVM.ReceiveSelectedItems(item, null);
                }
            }
        }

        /// <summary>
        /// Marks the basket pinned and adds it to the fixed rows. Pinning an already pinned basket
        /// adds a second entry.
        /// </summary>
        public void cmdPinBasket_Executed()
        {
            if (SelectedItem == null)
                return;

            SelectedItem.bPinnedRow = true;
            FixedTopRows.Add(SelectedItem);
        }

        public void cmdUnPinBasket_Executed()
        {
            if (SelectedItem == null)
                return;

            SelectedItem.bPinnedRow = false;
            // Collection Remove takes out only the first matching entry, so a basket pinned twice
            // stays listed once.
            FixedTopRows.Remove(SelectedItem);
        }


        public void cmdModifySelectedLine_Executed()
        {
            if (SelectedLineItem == null)
                return;

            string msg = string.Empty;

            // CanModifyLine must pass; the window then opens with the flags (true, false).
            if (!DataValidator.CanModifyLine(SelectedLineItem, ref msg, true, true))
                return;

            NorenStores.uft_GCommands.OpenWindow(BrineLor.MODFLStr, new object[] { SelectedLineItem, true, false });
        }

        public void cmdAcceptReject_Executed(OrderInfo atype, bool isreject)
        {
            // The accept/reject action comes from the store and receives SelectedItem as it is,
            // including null.
            NorenStores.bluActions.ShowAcceptReject(atype, SelectedItem, isreject);
        }

        public void cmdAcceptRejectFixBasketForSelf_Executed()
        {
            // The shared accept/reject view model is created on first use and reused by the three
            // handlers that follow.
            if (NorenStores.acceptRejectViewModel == null)
            {
                NorenStores.acceptRejectViewModel = new AcceptRejectViewModel();
            }
            // Basket accept/reject uses AcceptRejectBookBlu; the algo handlers below use
            // AcceptRejectBookCancelBlu. Each pair differs only in OrderInfo.Blu versus
            // OrderInfo.CancelBlu.
            NorenStores.acceptRejectViewModel.AcceptRejectBookBlu(OrderInfo.Blu);
        }

        public void cmdModifyPendingFixWO_Executed()
        {
            // The modify-pending view model is likewise created once and shared between the
            // working-order and algo handlers.
            if (NorenStores.modifyAcceptRejectViewModel == null)
            {
                NorenStores.modifyAcceptRejectViewModel = new ModifyAcceptRejectViewModel();
            }
            NorenStores.modifyAcceptRejectViewModel.ShowWorkingOrders();
        }

        public void cmdCancelPendingFixWO_Executed()
        {
            if (NorenStores.acceptRejectViewModel == null)
            {
                NorenStores.acceptRejectViewModel = new AcceptRejectViewModel();
            }
            NorenStores.acceptRejectViewModel.AcceptRejectBookBlu(OrderInfo.CancelBlu);
        }

        public void cmdAcceptRejectFixAlgoBasketForSelf_Executed()
        {
            if (NorenStores.acceptRejectViewModel == null)
            {
                NorenStores.acceptRejectViewModel = new AcceptRejectViewModel();
            }

            NorenStores.acceptRejectViewModel.AcceptRejectBookCancelBlu(OrderInfo.Blu);
        }

        public void cmdModifyPendingFixAlgo_Executed()
        {
            if (NorenStores.modifyAcceptRejectViewModel == null)
            {
                NorenStores.modifyAcceptRejectViewModel = new ModifyAcceptRejectViewModel();
            }
            NorenStores.modifyAcceptRejectViewModel.ShowAlgoOrders();
        }

        public void cmdCancelPendingFixAlgo_Executed()
        {
            if (NorenStores.acceptRejectViewModel == null)
            {
                NorenStores.acceptRejectViewModel = new AcceptRejectViewModel();
            }
            NorenStores.acceptRejectViewModel.AcceptRejectBookCancelBlu(OrderInfo.CancelBlu);
        }

        /// <summary>
        /// A manual refresh makes two requests: basket updates for the user, and pending assigned
        /// baskets for the logged-in user.
        /// </summary>
        public void cmdRefreshTimer_Executed()
        {
            //Get BasketUpdated
            BluReqBroker.BluGetBasketOrderUpdateForUser(NorenStores.NorenBlu_Handler.FHandle_Blu_TriggerPopUpMsg_Broadcast, null);

            // Get assignbaskets
            BluOrdBroker.BluGetPendingAssignBakset(NorenStores.NorenBlu_Handler.FHandle_BlueParam_ClosureMsg_Action_Denied, NorenStores.userData.LoggedInUser);
        }

        public void cmdDoneForTheday_Executed()
        {
            IList<GridRowInfo> selectedBaskets = obk.bookView.GetSelectedRows();
            // Marks the grid's selected rows done for the day, passing false as the second
            // argument.
            NorenStores.bluActions.MarkDoneForDay(selectedBaskets, false);
        }

        public void cmdBluBookSend_Executed(OmsProtos.BasketOrderAck basketOrderAck)
        {
        }

        /// <summary>
        /// Rejects only baskets whose status equals one of the pending, open or modified texts;
        /// other statuses are ignored without a message.
        /// </summary>
        public void cmdAcceptRejectBasket_Executed(OrderInfo atype)
        {
            if (SelectedItem == null)
                return;

            if (SelectedItem.BasketStatus == BrineLor.BsktStatusPending
                || SelectedItem.BasketStatus == BrineLor.BsktStatusOpen
                || SelectedItem.BasketStatus == BrineLor.BsktStatusModified)
            {
                cmdAcceptReject_Executed(atype, true);
            }
        }

        private void cmdCreateAlgoLine_Executed()
        {
            // The user's role must include the algo filter before any basket is collected.
            if (!UFT_Helper.IsRoleEnabled(UFTConfig.FilterAlgo))
            {
                UFT_Helper.ShowMessageBox(null, BrineLor.Error, BrineLor.AlgoNotEnabled, NorenConstants.IconType.Hand);
                return;
            }

            List<BluBookItem> baskets = new List<BluBookItem>();
            IList<GridRowInfo> selectedBaskets = obk.bookView.GetSelectedRows();

            if (selectedBaskets == null || selectedBaskets.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.Error, BrineLor.SelectBsktToProceed, NorenConstants.IconType.Hand);
                return;
            }

            // Non-basket rows are dropped; if none remain, bluModifyBasketOrders is still called
            // with an empty list.
            foreach (GridRowInfo row in selectedBaskets)
            {
                if (row.Row is BluBookItem basketItem)
                {
                    baskets.Add(basketItem);
                }
            }

            NorenStores.bluStore.bluModifyBasketOrders(baskets, null);
        }

        private void cmdToStg_Executed(object obj)
        {
            // Staging needs its own role, then follows the same collect-and-forward steps as the
            // algo line command.
            if (!UFT_Helper.IsRoleEnabled(UFTConfig.FilterStaging))
            {
                UFT_Helper.ShowMessageBox(null, BrineLor.Error, BrineLor.StagingNotEnabled, NorenConstants.IconType.Hand);
                return;
            }

            List<BluBookItem> baskets = new List<BluBookItem>();
            IList<GridRowInfo> selectedBaskets = obk.bookView.GetSelectedRows();

            if (selectedBaskets == null || selectedBaskets.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.Error, BrineLor.SelectBsktToProceed, NorenConstants.IconType.Hand);
                return;
            }

            foreach (GridRowInfo row in selectedBaskets)
            {
                if (row.Row is BluBookItem basketItem)
                {
                    baskets.Add(basketItem);
                }
            }

            NorenStores.bluStore.MoveToStaging(baskets, null);
        }

        /// <summary>
        /// Stops the timer for accepting or rejecting blu baskets.
        /// </summary>
        public void cmdStopAcceptRejectTimer_Executed()
        {
            // Stops the store's notification timer only if it exists and is running; otherwise
            // nothing changes.
            if (NorenStores.bluStore.notificationtimer != null && NorenStores.bluStore.notificationtimer.IsEnabled)
            {
                NorenStores.bluStore.notificationtimer.Stop();
            }
        }

        public void cmdToggleSwitch_Executed()
        {
        }

        public void cmdUserCustomize_Executed()
        {
            // With no view attached the customize window is invoked with a null grid.
            UFT_Invoker.InvokeWindow_CustomizeColors(obk?.bookGrid);
        }

        public void cmdClearFilter_Executed()
        {
            // The null check covers bookView only; obk itself must already be set.
            obk.bookView?.ClearFiltersBtnClick(null, null);
        }

        public void cmdMultiModifyPrice_Executed(object data)
        {
            // Opens the multi-price window for the whole selection with the flag false; filtering
            // happens later in cmdMultiApplyPrice_Executed.
            NorenStores.bluActions.ShowWindow(SelectedItems, false);
        }

        /// <summary>
        /// Keeps the selected baskets that pass CanModifyBasket and are not Algo baskets.
        /// FIX-sourced baskets also need CreateManlFill in the user's segment set. The multi-price
        /// modify window then opens with the kept list.
        /// </summary>
        public void cmdMultiApplyPrice_Executed()
        {
            List<BluBookItem> basketsToModify = new List<BluBookItem>();
            string msg = string.Empty;

            if (SelectedItems == null || SelectedItems.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.Error, BrineLor.MnuSelectSignleLines, NorenConstants.IconType.Hand);
                return;
            }

            foreach (BluBookItem basketItem in SelectedItems)
            {
                if (basketItem != null && DataValidator.CanModifyBasket(basketItem, ref msg, false))
                {
                    // Algo baskets are logged and left out, and their message replaces any earlier
                    // validator text in msg.
                    if (basketItem.BasketLogic == AllEnums.BasketLogic.Algo.ToString())
                    {
                        msg = BrineLor.BsktMulty + basketItem.BasketOrdId;
                        UFT_Helper.ShowLogMessage(msg, string.Empty, NorenConstants.LogMsgType.Info);
                    }
                    else
                    {
                        // Non-FIX baskets always pass this test; FIX baskets pass only for users
                        // with the CreateManlFill segment.
                        if (!(basketItem.OrdSrc == AllEnums.OrderSource.Fix.ToString())
                            || NorenStores.userData.EnabledSegSet.Contains(NorenConstants.CreateManlFill))
                        {
                            basketsToModify.Add(basketItem);
                        }
                    }
                }
            }

            if (basketsToModify.Count == 0)
            {
                // With one selection, the last validator or Algo message is shown when there is
                // one, and a generic text otherwise; several selections get a single generic
                // message.
                if (SelectedItems.Count == 1)
                {
                    if (!string.IsNullOrEmpty(msg))
                    {
                        UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.Error, msg, NorenConstants.IconType.Hand);
                    }
                    else
                    {
                        UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.Error,
                            BrineLor.Multimodfly,
                            NorenConstants.IconType.Hand);
                    }
                }
                else
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.Error, BrineLor.MultimodflyAll, NorenConstants.IconType.Hand);
                }
                return;
            }

            NorenStores.uft_GCommands.OpenWindow(BrineLor.ExeMultiPriceModify, new object[] { basketsToModify });
        }

        /// <summary>
        /// Selects CurrentBasketItem in the grid but finds the focus row by SelectedItem. When a
        /// line is current, the two differ.
        /// </summary>
        public void FocusSelectedBasket()
        {
            if (obk.bookView.DataControl.VisibleItems == null)
                return;

            if (obk.bookView.DataControl.VisibleItems.Count == 0)
                return;

            obk.bookGrid.SelectedItem = CurrentBasketItem;

            // The list index from the store is turned into a DevExpress row handle, so the focused
            // row follows the grid's own sort and grouping.
            int index = NorenStores.bluStore.BasketItems.IndexOf(SelectedItem);
            if (index < 0)
                return;

            int rowHandle = obk.bookGrid.GetRowHandleByListIndex(index);
            obk.bookView.FocusedRowHandle = rowHandle;
        }


        /// <summary>
        /// Broker reply callback for a FIX rejection; it may run off the UI thread, so the store
        /// update is sent to the dispatcher with a blocking Invoke.
        /// </summary>
        public void cmdFixRejected_Executed(ProtoBuf.IExtensible data, bool isSuccess, byte[] reqData, byte[] excpData)
        {
            FixRejectionParams res = data as FixRejectionParams;

            Application.Current.Dispatcher.Invoke(() =>
            {
                // The rejected basket is removed only when the call reports failure and the reply
                // is FixRejectionParams; any other reply changes nothing.
                if (!isSuccess && res != null)
                {
                    NorenStores.bluStore.RemoveRejectedBasket(res, true);
                }
            });
        }

        /// <summary>
        /// Selects the basket in the open basket book and brings it into view; a basket not in the
        /// book leaves the selection as it is.
        /// </summary>
        public void FocusBasket(string basketOrdId)
        {
            // A store that is null yields a null basket and an early return rather than an
            // exception.
            BluBookItem basket = NorenStores.bluStore?.GetBluBkLines(basketOrdId);
            if (obk == null || basket == null)
                return;
            obk.bookGrid.SelectedItem = basket;
            obk.bookGrid.CurrentItem = basket;
            // Setting SelectedItem and CurrentItem marks the row; focusing the view moves keyboard
            // focus to it.
            obk.bookView.Focus();
        }
    }
}
