/*
 * Backs a window that shows risk limits, positions and per-underlying margin for the account
 * picked in the limits grid. A new limit row is taken only while the window floats or is
 * auto-hidden. It filters the positions grid to that entity and asks the broker for the entity's
 * underlying margin, and for non-dealers it also requests the entity's positions. A ten-second
 * timer repeats this for the current selection once it is started. Position replies reach
 * OnPositonHandle_All on the UI thread, where each data message is checked against the latest
 * request id and staged by PositionResponse in DlrPositionsList and positionsByKey; the completion
 * message makes AppendLog move the staged rows into the visible list. Grid filters go through the
 * Pri*Grid helpers, and SetStatusbarValues totals the rows the positions grid currently shows into
 * the status bar strings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Threading;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using MilaBex;
using SyreVex;
using OmsProtos;
using SyvaDex.UFT_Stores;
using SyvaDex.UFT_Stores.Data.Model;

namespace SyvaDex
{
    public sealed partial class LimitsNPositionsVM : BaseWinViewModel
    {

        /// <summary>
        /// Window whose grids (PositionsGrid, DlrPositionsGrid, dgLimits) and views this model
        /// filters and reads directly; most grid helpers use it without a null check.
        /// </summary>
        public LimitsNPositionsWin ParentWindow;
        /// <summary>
        /// Tag of the newest positions request. It is incremented before every SendGetPositionsInt
        /// call and sent as a string, and OnPositonHandle_All drops any reply whose id differs, so
        /// only the latest request can fill the grid.
        /// </summary>
        private long posReqId = 0;
        /// <summary>
        /// Fires Opr_Tick every ten seconds; it is created here but not started, so the periodic
        /// refresh runs only after Start is called on it.
        /// </summary>
        public DispatcherTimer RefreshTimer;
        public DispatcherTimer SecondaryTimer;
        public DispatcherTimer AutoTimer;
        public StackedTimerTask TimerTask;

        /// <summary>
        /// Creates the empty collections and commands, then sets the role flags from the logged-in
        /// user's privilege: Dealer or SuperAdmin sets IsDealer, AAdmin or Admin sets isAdmin. A
        /// user with any other privilege gets neither flag, so selection changes take the
        /// non-dealer branch and the admin-only position refreshes are skipped.
        /// </summary>
        public LimitsNPositionsVM(LimitsNPositionsWin h)
        {
            this.ParentWindow = h;
            positionsByKey = new();
            this.Exchanges = new List<string>();
            this.OwnPositionsList = new();
            this.DlrPositionsList = new();
            this.UnderlyingMarginList = new ObservableCollectionCore<RedUnderlyingScripMargin>();
            cmdClickRefresh = new RelayCommand(PriCmdClickRefresh);
            cmdBtnAll = new RelayCommand(PriCmdAllSetClick);
            cmdBtnInstance = new RelayCommand(PriCmdInstanceSetClick);
            if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.Dealer ||
                NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.SuperAdmin)
            {
                IsDealer = true;
            }
            if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.AAdmin ||
                NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.Admin)
            {
                isAdmin = true;

            }
            this.RefreshTimer = new DispatcherTimer();
            this.RefreshTimer.Interval = TimeSpan.FromMilliseconds(10000);
            this.RefreshTimer.Tick += Opr_Tick;

        }
        /// <summary>
        /// Periodic refresh for the selected limit row: re-requests its underlying margin,
        /// re-applies the stored limits and positions filters, and for admins re-requests positions
        /// under a new id. The status bar is recomputed even when nothing is selected.
        /// </summary>
        private void Opr_Tick(object? h, EventArgs l)
        {
            if (this.SelectedItem != null)
            {
                // For entity E1 and account A1 this gives "Underlying Margin of E1 /A1/ ".
                UnderlyingHeader = "Underlying Margin of " + SelectedItem.Entity + " /" + SelectedItem.AccountName + "/ ";
                ReqBroker.SendGetUnderlyingMargin(SelectedItem.Entity, PopUnderlyingResponse);
                // Re-applying the stored filter changes nothing when the column already holds that
                // value, because PriResetLimitsGrid returns early in that case.
                PriResetLimitsGrid("Entity", limitsFilterValue);
                PriResetFilterPositionSet(positionsFilterText);
                if (isAdmin)
                {
                    // Remembered so AppendLog can refocus the same position, matched by its key,
                    // once the refreshed rows are in.
                    lastSelectedPos = this.SelectedPosItem;
                    // A null or empty entity is passed as an empty string, which
                    // PriResetPositionsGrid turns into a BeginsWith filter instead of an exact
                    // match.
                    if (string.IsNullOrEmpty(SelectedItem.Entity))
                    {
                        PriResetPositionsGrid("PositionsEntity", string.Empty, true);
                    }
                    else
                    {
                        PriResetPositionsGrid("PositionsEntity", SelectedItem.Entity, true);
                    }
                    posReqId++;
                    ReqBroker.SendGetPositionsInt(OnPositonHandle_All, SelectedItem.Entity, false, "U", posReqId.ToString(), null, null);
                }
            }
            SetStatusbarValues();
        }
        /// <summary>
        /// Request id of the underlying-margin data on screen; empty means no data message has
        /// arrived since the last completion, which tells PopUnderlyingResponse to clear the list.
        /// </summary>
        private string underlyingReqId = string.Empty;
        /// <summary>
        /// Last value given to PriResetLimitsGrid, reapplied on every timer tick.
        /// </summary>
        private string limitsFilterValue = string.Empty;
        /// <summary>
        /// Space-free text last given to PriResetFilterPositionSet, reapplied on every timer tick.
        /// </summary>
        private string positionsFilterText = string.Empty;
        private PositionsItem lastSelectedPos = new PositionsItem();
        /// <summary>
        /// Status bar totals, set as formatted strings by SetStatusbarValues. Each setter below
        /// compares ordinally and raises PropertyChanged only when the text actually differs, so a
        /// refresh with unchanged totals does not notify the bindings.
        /// </summary>
        private string _statusBarMTM;
        public string StatusBarMTM
        {
            get => this._statusBarMTM;
            set
            {
                if (string.Equals(this._statusBarMTM, value, StringComparison.Ordinal))
                {
                    return;
                }

                this._statusBarMTM = value;
                this.OnPropertyChanged("StatusBarMTM");
            }
        }
        private string _statusBarFutMTM;
        public string StatusBarFutMTM
        {
            get => this._statusBarFutMTM;
            set
            {
                if (string.Equals(this._statusBarFutMTM, value, StringComparison.Ordinal))
                {
                    return;
                }

                this._statusBarFutMTM = value;
                this.OnPropertyChanged("StatusBarFutMTM");
            }
        }
        private string _statusBarOptMTM;
        public string StatusBarOptMTM
        {
            get => this._statusBarOptMTM;
            set
            {
                if (string.Equals(this._statusBarOptMTM, value, StringComparison.Ordinal))
                {
                    return;
                }

                this._statusBarOptMTM = value;
                this.OnPropertyChanged("StatusBarOptMTM");
            }
        }

        private string _statusBarNetQty;
        public string StatusBarNetQty
        {
            get => this._statusBarNetQty;
            set
            {
                if (string.Equals(this._statusBarNetQty, value, StringComparison.Ordinal))
                {
                    return;
                }

                this._statusBarNetQty = value;
                this.OnPropertyChanged("StatusBarNetQty");
            }
        }

        private string _statusBarBuyVal;
        public string StatusBarBuyVal
        {
            get => this._statusBarBuyVal;
            set
            {
                if (string.Equals(this._statusBarBuyVal, value, StringComparison.Ordinal))
                {
                    return;
                }

                this._statusBarBuyVal = value;
                this.OnPropertyChanged("StatusBarBuyVal");
            }
        }

        private string _statusBarSellVal;
        public string StatusBarSellVal
        {
            get => this._statusBarSellVal;
            set
            {
                if (string.Equals(this._statusBarSellVal, value, StringComparison.Ordinal))
                {
                    return;
                }

                this._statusBarSellVal = value;
                this.OnPropertyChanged("StatusBarSellVal");
            }
        }

        private string _statusBarNetVal;
        public string StatusBarNetVal
        {
            get => this._statusBarNetVal;
            set
            {
                if (string.Equals(this._statusBarNetVal, value, StringComparison.Ordinal))
                {
                    return;
                }

                this._statusBarNetVal = value;
                this.OnPropertyChanged("StatusBarNetVal");
            }
        }

        private string _statusBarCFBuy;
        public string StatusBarCFBuy
        {
            get => this._statusBarCFBuy;
            set
            {
                if (string.Equals(this._statusBarCFBuy, value, StringComparison.Ordinal))
                {
                    return;
                }

                this._statusBarCFBuy = value;
                this.OnPropertyChanged("StatusBarCFBuy");
            }
        }

        private string _statusBarCFSell;
        public string StatusBarCFSell
        {
            get => this._statusBarCFSell;
            set
            {
                if (string.Equals(this._statusBarCFSell, value, StringComparison.Ordinal))
                {
                    return;
                }

                this._statusBarCFSell = value;
                this.OnPropertyChanged("StatusBarCFSell");
            }
        }

        private string _statusBarDayBuy;
        public string StatusBarDayBuy
        {
            get => this._statusBarDayBuy;
            set
            {
                if (string.Equals(this._statusBarDayBuy, value, StringComparison.Ordinal))
                {
                    return;
                }

                this._statusBarDayBuy = value;
                this.OnPropertyChanged("StatusBarDayBuy");
            }
        }

        private string _statusBarDaySell;
        public string StatusBarDaySell
        {
            get => this._statusBarDaySell;
            set
            {
                if (string.Equals(this._statusBarDaySell, value, StringComparison.Ordinal))
                {
                    return;
                }

                this._statusBarDaySell = value;
                this.OnPropertyChanged("StatusBarDaySell");
            }
        }
        private bool _bsub;
        public bool bsub
        {
            get => this._bsub;
            set
            {
                if (this._bsub == value)
                {
                    return;
                }

                this._bsub = value;
                this.OnPropertyChanged("bsub");
            }
        }
        /// <summary>
        /// Bound commands: refresh only recomputes the status bar, All reloads the limits after
        /// confirmation, and Instance filters the limits grid by the chosen level.
        /// </summary>
        private RelayCommand _cmdClickRefresh;
        public RelayCommand cmdClickRefresh
        {
            get => this._cmdClickRefresh;
            set
            {
                if (object.Equals(this._cmdClickRefresh, value))
                {
                    return;
                }

                this._cmdClickRefresh = value;
                this.OnPropertyChanged("cmdClickRefresh");
            }
        }
        private RelayCommand _cmdBtnAll;
        public RelayCommand cmdBtnAll
        {
            get => this._cmdBtnAll;
            set
            {
                if (object.Equals(this._cmdBtnAll, value))
                {
                    return;
                }

                this._cmdBtnAll = value;
                this.OnPropertyChanged("cmdBtnAll");
            }
        }
        private RelayCommand _cmdBtnInstance;
        public RelayCommand cmdBtnInstance
        {
            get => this._cmdBtnInstance;
            set
            {
                if (object.Equals(this._cmdBtnInstance, value))
                {
                    return;
                }

                this._cmdBtnInstance = value;
                this.OnPropertyChanged("cmdBtnInstance");
            }
        }
        /// <summary>
        /// Level picked from lvlComboItems; cmdBtnInstanceClick refuses to filter while it is null
        /// or empty.
        /// </summary>
        private string _selectedlvl;
        public string Selectedlvl
        {
            get => this._selectedlvl;
            set
            {
                if (string.Equals(this._selectedlvl, value, StringComparison.Ordinal))
                {
                    return;
                }

                this._selectedlvl = value;
                this.OnPropertyChanged("Selectedlvl");
            }
        }

        private int _limitCount;
        public int LimitCount
        {
            get => this._limitCount;
            set
            {
                if (this._limitCount == value)
                {
                    return;
                }

                this._limitCount = value;
                this.OnPropertyChanged("LimitCount");
            }
        }
        /// <summary>
        /// Placeholder shown until a selection adds the entity and account; PriResetPositionsGrid
        /// puts this same text back.
        /// </summary>
        private string _positionsHeader = "Positions for .....";
        public string PositionsHeader
        {
            get => this._positionsHeader;
            set
            {
                if (string.Equals(this._positionsHeader, value, StringComparison.Ordinal))
                {
                    return;
                }

                this._positionsHeader = value;
                this.OnPropertyChanged("PositionsHeader");
            }
        }

        private string _underlyingHeader = "Under lying Margin for .....";
        public string UnderlyingHeader
        {
            get => this._underlyingHeader;
            set
            {
                if (string.Equals(this._underlyingHeader, value, StringComparison.Ordinal))
                {
                    return;
                }

                this._underlyingHeader = value;
                this.OnPropertyChanged("UnderlyingHeader");
            }
        }

        /// <summary>
        /// Starts at Auto height; PopUnderlyingResponse switches it to star sizing when a reply
        /// completes, and PriClearTheList restores Auto.
        /// </summary>
        private GridLength _underlyingHeight = new(1.0, GridUnitType.Auto);
        public GridLength UnderlyingHeight
        {
            get => this._underlyingHeight;
            set
            {
                if (this._underlyingHeight == value)
                {
                    return;
                }

                this._underlyingHeight = value;
                this.OnPropertyChanged("UnderlyingHeight");
            }
        }

        /// <summary>
        /// Row span restored to this starting value by PriClearTheList.
        /// </summary>
        private int _rowSpanVal = 3;
        public int RowSpanVal
        {
            get => this._rowSpanVal;
            set
            {
                if (this._rowSpanVal == value)
                {
                    return;
                }

                this._rowSpanVal = value;
                this.OnPropertyChanged("RowSpanVal");
            }
        }

        /// <summary>
        /// Limits rows live in the shared store, so clearing this list through PriEmptyTheList
        /// empties the store's list itself.
        /// </summary>
        public NorenCollection<RiskViewItems> ViewLimitsList => NorenStores.obavvaStore.oLimitsList;
        /// <summary>
        /// Positions list for users who are neither Dealer nor SuperAdmin. Its setter also notifies
        /// PositionsList and PositionsHeader because PositionsList returns this list for those
        /// users.
        /// </summary>
        private ObservableCollectionCore<PositionsItem> _ownPositionsList;
        private ObservableCollectionCore<PositionsItem> OwnPositionsList
        {
            get => this._ownPositionsList;
            set
            {
                if (object.Equals(this._ownPositionsList, value))
                {
                    return;
                }

                this._ownPositionsList = value;
                this.OnPropertyChanged("PositionsList");
                this.OnPropertyChanged("PositionsHeader");
            }
        }
        /// <summary>
        /// Dealers and SuperAdmins see the store's shared position list; everyone else sees
        /// OwnPositionsList. The privilege is read on every get, so the choice follows the current
        /// user data rather than the IsDealer flag.
        /// </summary>
        public ObservableCollectionCore<PositionsItem> PositionsList
        {
            get
            {
                if (NorenStores.userData.UserPrivilege != NorenConstants.UserPrev.Dealer &&
                    NorenStores.userData.UserPrivilege != NorenConstants.UserPrev.SuperAdmin)
                {
                    return OwnPositionsList;
                }
                return NorenStores.obavvaStore.oPositionsList;
            }
        }

        public ObservableCollection<string> lvlComboItems => NorenStores.obavvaStore.olvlComboItems;
        /// <summary>
        /// Staging list filled by PositionResponse while a positions reply streams in; AppendLog
        /// copies it into PositionsList and then clears it.
        /// </summary>
        private ObservableCollectionCore<PositionsItem> _dlrPositionsList;
        public ObservableCollectionCore<PositionsItem> DlrPositionsList
        {
            get => this._dlrPositionsList;
            set
            {
                if (object.Equals(this._dlrPositionsList, value))
                {
                    return;
                }

                this._dlrPositionsList = value;
                this.OnPropertyChanged("DlrPositionsList");
            }
        }
        /// <summary>
        /// Maps a position key "ExchSeg^Token^AcctId^Product" to the newest staged row, e.g.
        /// segment S1, token 22, account A1 and product P give "S1^22^A1^P". A repeated key
        /// replaces the earlier row, and AppendLog uses the map to find the row to refocus before
        /// clearing it.
        /// </summary>
        private Dictionary<string, PositionsItem> positionsByKey;
        /// <summary>
        /// Static, so every instance shares it; it is passed into each new PositionsItem, and
        /// PriResetPositionsGrid sets it back to false.
        /// </summary>
        private static bool positionOption;
        private ObservableCollectionCore<RedUnderlyingScripMargin> _underlyingMarginList;
        public ObservableCollectionCore<RedUnderlyingScripMargin> UnderlyingMarginList
        {
            get => this._underlyingMarginList;
            set
            {
                if (object.Equals(this._underlyingMarginList, value))
                {
                    return;
                }

                this._underlyingMarginList = value;
                this.OnPropertyChanged("UnderlyingMarginList");
            }
        }

        private PositionsItem _selectedPosItem;
        /// <summary>
        /// Current selected position
        /// </summary>
        public PositionsItem SelectedPosItem
        {
            get => this._selectedPosItem;
            set
            {
                if (object.Equals(this._selectedPosItem, value))
                {
                    return;
                }

                this._selectedPosItem = value;
                this.OnPropertyChanged("SelectedPosItem");
            }
        }
        /// <summary>
        /// Backing field of SelectedItem; assigning it directly skips the dock-state check and the
        /// requests the setter sends.
        /// </summary>
        public RiskViewItems SelectedLimit;
        public string CurrentKey;
        public bool IsBusy;
        /// <summary>
        /// Selection in the limits grid. A change is ignored while the window is docked, meaning
        /// ParentWindow is set and is neither floating nor auto-hidden. An accepted row with an
        /// entity filters the positions grid to that entity exactly and requests its underlying
        /// margin. Dealers, whose rows come from the shared store, get the header set here; others
        /// get a positions request under a new id and their header is set later by AppendLog.
        /// </summary>
        public RiskViewItems SelectedItem
        {
            get => this.SelectedLimit;
            set
            {
                if (object.Equals(this.SelectedLimit, value))
                {
                    return;
                }

                if (this.ParentWindow != null && this.ParentWindow?.DockItemState != DockItemState.Floating && this.ParentWindow?.DockItemState != DockItemState.AutoHidden)
                {
                    return;
                }

                this.SelectedLimit = value;
                this.OnPropertyChanged("SelectedItem");

                if (this.SelectedLimit == null)
                    return;
                string _Entity = SelectedLimit.Entity;
                if (!string.IsNullOrEmpty(_Entity))
                {
                    string teminalString = _Entity + " /" + SelectedLimit.AccountName + "/ ";
                    if (IsDealer)
                    {
                        PriResetPositionsGrid("PositionsEntity", _Entity, true);
                        PositionsHeader = "Positions for ..... " + teminalString;
                    }
                    else
                    {
                        PriResetPositionsGrid("PositionsEntity", _Entity, true);
                        posReqId++;
                        ReqBroker.SendGetPositionsInt(OnPositonHandle_All, _Entity, false, "U", posReqId.ToString(), null, null);
                    }
                    UnderlyingHeader = "Underlying Margin of " + teminalString;
                    ReqBroker.SendGetUnderlyingMargin(_Entity, PopUnderlyingResponse);
                }
                SetStatusbarValues();

            }
        }
        private NorenConstants.EntityType _currentEntityType;
        public NorenConstants.EntityType CurrentEntityType
        {
            get => this._currentEntityType;
            set
            {
                if (this._currentEntityType == value)
                {
                    return;
                }

                this._currentEntityType = value;
                this.OnPropertyChanged("CurrentEntityType");
            }
        }
        /// <summary>
        /// isAdmin below is static, so its value is shared by every instance of this view model.
        /// </summary>
        public bool IsDealer = false;

        private static bool isAdmin;
        /// <summary>
        /// Position count text; PriResetPositionsGrid empties it.
        /// </summary>
        private string _strPosCount = string.Empty;
        public string strPosCount
        {
            get => this._strPosCount;
            set
            {
                if (string.Equals(this._strPosCount, value, StringComparison.Ordinal))
                {
                    return;
                }

                this._strPosCount = value;
                this.OnPropertyChanged("strPosCount");
            }
        }
        /// <summary>
        /// Exchanges that the group part of the last positions filter maps to, as returned by
        /// GetExchanges.
        /// </summary>
        private List<string> _exchanges;
        public List<string> Exchanges
        {
            get => this._exchanges;
            set
            {
                if (object.Equals(this._exchanges, value))
                {
                    return;
                }

                this._exchanges = value;
                this.OnPropertyChanged("Exchanges");
            }
        }
        /// <summary>
        /// Updates Active Positions Here.
        /// Blocks irrelevant changes (if user wont have privillage on exchange)
        /// </summary>
        /// <param name="h"></param>
        public void PositionResponse(GetPositions? h)
        {
            if (h == null) return;
            // Admins with a selection accept only positions for the selected entity; rows for
            // other accounts are dropped.
            if (isAdmin && SelectedItem != null && SelectedItem.Entity != h.AcctId) return;
            PositionsItem popupdatedRow;
            if (NorenStores.userData.IsGroup1ProdEnabled(h.ExchSeg))
            {
                // A derivative position is dropped if its segment is not in PositionExchSegs, or if
                // any child order's segment is inactive.
                if (!NorenStores.userData.PositionExchSegs.Contains(h.ExchSeg)) return;// exchange blocked by head              
                if (h.ChildOrders is not null)
                {
                    foreach (ChildOrders? childerOruct in h.ChildOrders)
                    {                        
                        if (childerOruct is not null && !NorenStores.userData.IsExchSegEnabled(childerOruct.ExchSeg)) return; // Child exchange blocked by head
                    }
                }
            }
            else
            {
                // A segment outside the group-1 products is dropped only when that segment itself
                // is not enabled.
                if (!NorenStores.userData.IsExchSegEnabled(h.ExchSeg)) return;
            }
            // Each accepted row is staged in DlrPositionsList first. The earlier row under the
            // same key, if any, is then removed from both lists and replaced in the map, so each
            // key keeps one staged row.
            popupdatedRow = new PositionsItem(h, IsDealer, positionOption, false, false, false);
            DlrPositionsList.Add(popupdatedRow);
            string _posKey = $"{popupdatedRow.ExchSeg}^{popupdatedRow.Token}^{popupdatedRow.AcctId}^{popupdatedRow.Product}";
            if (positionsByKey.ContainsKey(_posKey))
            {
                PositionsList.Remove(positionsByKey[_posKey]);
                DlrPositionsList.Remove(positionsByKey[_posKey]);
                positionsByKey[_posKey] = popupdatedRow;
            }
            else
            {
                positionsByKey.Add(_posKey, popupdatedRow);
            }
        }


        /// <summary>
        /// Copies pos for Dealer design,  Dont use DlrPositionsList for UX
        /// </summary>
        public void AppendLog()
        {
            // The visible rows are cleared first so the staged rows replace, rather than extend,
            // the previous reply's positions.
            PriResetPositionsGrid();
            if (SelectedItem != null)
            {
                PositionsHeader = "Positions for ..... " + SelectedItem.Entity + " /" + SelectedItem.AccountName + "/ ";
            }
            if (DlrPositionsList != null)
            {
                try
                {
                    // Rows are copied in arrival order into the list the positions grid binds to.
                    foreach (PositionsItem? item in DlrPositionsList)
                    {
                        PositionsList.Add(item);
                    }
                    if (lastSelectedPos != null)
                    {
                        //update ux based on seleted
                        string _posKey = $"{lastSelectedPos.ExchSeg}^{lastSelectedPos.Token}^{lastSelectedPos.AcctId}^{lastSelectedPos.Product}";
                        // The earlier selection is restored only if a row with the same segment,
                        // token, account and product arrived in this reply. Its list index is
                        // mapped to a grid row handle because sorting and filtering can make the
                        // two differ.
                        if (positionsByKey.ContainsKey(_posKey))
                        {
                            SelectedPosItem = positionsByKey[_posKey];
                            ParentWindow.PositionsView.FocusedRowHandle = ParentWindow.PositionsGrid.GetRowHandleByListIndex(PositionsList.IndexOf(SelectedPosItem));
                        }
                    }
                    // Clearing both staging stores lets the next reply start from empty; otherwise
                    // old rows would be copied again on the next completion.
                    DlrPositionsList.Clear();
                    positionsByKey.Clear();
                }
                catch (Exception)
                {

                }
            }
        }
        /// <summary>
        /// Empties the visible positions list and resets the count, header and positionOption.
        /// PriClearPopProperties runs on each row before the clear, and any exception is logged
        /// rather than thrown.
        /// </summary>
        public void PriResetPositionsGrid()
        {
            try
            {
                foreach (PositionsItem? item in PositionsList)
                {
                    item.PriClearPopProperties();
                }
                PositionsList.Clear();
                strPosCount = string.Empty;
                PositionsHeader = "Positions for .....";
                positionOption = false;
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }

        }
        /// <summary>
        /// Filters the limits grid to the selected level exactly and empties the level text box;
        /// with no level chosen it shows an error box and changes nothing.
        /// </summary>
        private void cmdBtnInstanceClick()
        {
            if (string.IsNullOrEmpty(Selectedlvl))
            {
                UFT_Helper.ShowMessageBox(null, "Select Level", "Invalid", NorenConstants.IconType.Error);
                return;
            }
            PriResetLimitsGrid("Level", Selectedlvl);
            ParentWindow.LevelText.Text = string.Empty;

        }
        public void PriEmptyTheList()
        {
            ViewLimitsList.Clear();
        }
        /// <summary>
        /// Returns the underlying-margin panel to its starting state: no rows, Auto height and a
        /// row span of 3.
        /// </summary>
        public void PriClearTheList()
        {
            if (UnderlyingMarginList != null)
            {
                UnderlyingMarginList.Clear();

            }
            UnderlyingHeight = new GridLength(1.0, GridUnitType.Auto);
            RowSpanVal = 3;
        }
        /// <summary>
        /// The refresh button only recomputes status bar totals from the rows already shown; it
        /// sends no request.
        /// </summary>
        private void PriCmdClickRefresh()
        {
            SetStatusbarValues();
        }
        private void PriCmdAllSetClick()
        {
            RefreshAllLimits(false);
        }
        private void PriCmdInstanceSetClick()
        {
            cmdBtnInstanceClick();
        }
        /// <summary>
        /// get The user limits
        /// </summary>
        /// <param name="h"></param>
        public async void RefreshAllLimits(bool h)
        {
            if (h == true)
            {
                NorenStores.obavvaStore.ClearLevels();
                NorenStores.obavvaStore.ClearLimits();
            }
            else
            {
                if (UFT_Helper.ShowMessageBox(null, "Do you want to refresh All Limits ??", "Caution", NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Question, false, string.Empty) != 1)
                {
                    return;
                }
                NorenStores.obavvaStore.ClearLimits();
            }
            if (IsDealer)
                NorenStores.obavvaStore.RequestRiskLimits();
            if (isAdmin && SelectedItem != null)
            {
                posReqId++;
                ReqBroker.SendGetPositionsInt(OnPositonHandle_All, SelectedItem.Entity, true, "U", posReqId.ToString(), null, null);
            }
            SetStatusbarValues();
        }
        /// <summary>
        /// Broker callback for underlying margin, run synchronously on the UI thread through the
        /// application dispatcher. A data message (l false) replaces the whole list with the
        /// message's underlyings. The completion message (l true) clears the list only when no data
        /// message arrived since the previous completion, then expands the panel and logs the
        /// count.
        /// </summary>
        public void PopUnderlyingResponse(ProtoBuf.IExtensible? h, bool l, byte[]? o, byte[]? t)
        {
            ((DispatcherObject)Application.Current).Dispatcher.Invoke(() =>
            {
                if (l)
                {
                    // A stored id means this reply delivered rows, so they are kept and the id is
                    // reset for the next reply; an empty id means the reply had no data, so
                    // earlier rows are removed.
                    if (!string.IsNullOrEmpty(underlyingReqId))
                    {
                        underlyingReqId = string.Empty;
                    }
                    else
                    {
                        PriClearTheList();
                    }
                    string? _reqID = null;
                    if (o != null)
                    {
                        _reqID = System.Text.Encoding.ASCII.GetString(o);
                    }
                    UnderlyingHeight = new GridLength(1.0, GridUnitType.Star);
                    UFT_Helper.ShowLogMessage("PopUnderlyingResponse: " + _reqID + " Count: " + UnderlyingMarginList.Count.ToString(), string.Empty, NorenConstants.LogMsgType.Info);
                    return;
                }
                // The list is cleared before adding, so when several data messages arrive only the
                // rows of the last one remain.
                RedUnderlyingMargin? _messageData = UFT_Convertor.ProtoDeSerializer<RedUnderlyingMargin>(t, true);
                PriClearTheList();
                if (_messageData != null)
                {
                    foreach (RedUnderlyingScripMargin? item in _messageData.Underlyings)
                    {
                        RedParamItem.UpdateSeparators(item);
                        UnderlyingMarginList.Add(item);
                        // The request id is recorded on the first row added; a message with no
                        // underlyings leaves it empty, so the completion then clears the list.
                        if (string.IsNullOrEmpty(underlyingReqId) && o != null)
                        {
                            underlyingReqId = System.Text.Encoding.ASCII.GetString(o);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Sets column h of the positions grid to filter on l: exact match when o is true,
        /// BeginsWith otherwise, and BeginsWith for an empty l. For columns other than ExchSeg and
        /// Product the call returns early when the column already filters on the same text, leaving
        /// its clause untouched. ExchSeg and Product are always rewritten, so their clause is
        /// updated even when the text is unchanged.
        /// </summary>
        private void PriResetPositionsGrid(string h, string l, bool o)
        {
            if (h != "ExchSeg" && h != "Product")
            {
                object currentValue = ParentWindow.PositionsGrid.Columns[h].AutoFilterValue;
                if (currentValue != null && currentValue.ToString().Equals(l))
                {
                    return;
                }
            }
            ClauseType clause = o ? ClauseType.Equals : ClauseType.BeginsWith;
            if (string.IsNullOrEmpty(l))
            {
                clause = ClauseType.BeginsWith;
            }
            ParentWindow.PositionsGrid.Columns[h].AutoFilterCriteria = clause;
            ParentWindow.PositionsGrid.Columns[h].AutoFilterValue = l;
        }

        /// <summary>
        /// Same clause rules as PriResetPositionsGrid, applied to the dealer positions grid without
        /// the early return.
        /// </summary>
        private void PriResetDlrPositionsGrid(string h, string l, bool o)
        {
            ClauseType clause = o ? ClauseType.Equals : ClauseType.BeginsWith;
            if (string.IsNullOrEmpty(l))
            {
                clause = ClauseType.BeginsWith;
            }
            ParentWindow.DlrPositionsGrid.Columns[h].AutoFilterCriteria = clause;
            ParentWindow.DlrPositionsGrid.Columns[h].AutoFilterValue = l;
        }

        /// <summary>
        /// Sums the rows the positions grid currently shows (VisibleItems, so active filters apply)
        /// and publishes each total. Money figures use the user's display precision; quantities use
        /// "N0", e.g. a net quantity of 12345 becomes 12,345 under a culture with comma group
        /// separators. With no window nothing is updated, and with no visible rows every total is
        /// zero.
        /// </summary>
        public void SetStatusbarValues()
        {
            if (ParentWindow == null) return;
            double mtm = 0;
            double futMtm = 0;
            double optMtm = 0;
            long netQty = 0;
            double buyVal = 0;
            double sellVal = 0;
            double netVal = 0;
            long cfBuy = 0;
            long cfSell = 0;
            long dayBuy = 0;
            long daySell = 0;
            foreach (PositionsItem item in ParentWindow.PositionsGrid.VisibleItems)
            {
                if (item != null)
                {
                    mtm += item.MToM;
                    netQty += item.NetQty;
                    buyVal += item.NetBuyVal;
                    sellVal += item.NetSellVal;
                    netVal += item.NetVal;
                    cfBuy += item.CfBuyQty;
                    cfSell += item.CfSellQty;
                    dayBuy += item.DayBuyQty;
                    daySell += item.DaySellQty;
                    futMtm += item.FutMToM;
                    optMtm += item.OptMToM;
                }
            }
            int precision = NorenStores.userData.get_DisplayPrecision();
            StatusBarMTM = UFT_Convertor.GetDecimalPreci_Str(mtm, precision);
            StatusBarFutMTM = UFT_Convertor.GetDecimalPreci_Str(futMtm, precision);
            StatusBarOptMTM = UFT_Convertor.GetDecimalPreci_Str(optMtm, precision);
            StatusBarNetQty = netQty.ToString("N0");
            StatusBarBuyVal = UFT_Convertor.GetDecimalPreci_Str(buyVal, precision);
            StatusBarSellVal = UFT_Convertor.GetDecimalPreci_Str(sellVal, precision);
            StatusBarNetVal = UFT_Convertor.GetDecimalPreci_Str(netVal, precision);
            StatusBarCFBuy = cfBuy.ToString("N0");
            StatusBarCFSell = cfSell.ToString("N0");
            StatusBarDayBuy = dayBuy.ToString("N0");
            StatusBarDaySell = daySell.ToString("N0");
        }

        /// <summary>
        /// Parses the positions filter text into an exchange part and a product part and applies
        /// both to the positions and dealer positions grids. Spaces are stripped first, so "G1 ^
        /// P1" becomes "G1^P1" with group G1 and product P1. Text without ^ is a product when it is
        /// one of the user's enabled product types, otherwise an exchange group.
        /// </summary>
        internal void PriResetFilterPositionSet(string h)
        {
            positionsFilterText = h.Replace(" ", string.Empty);
            string exchFilter = string.Empty;
            string exchGroup = string.Empty;
            string segment = string.Empty;
            bool exactMatch = false;
            string[] parts = positionsFilterText.Split('^');
            if (positionsFilterText.Contains("^"))
            {
                exchGroup = parts[0];
                segment = parts[1];
            }
            else if (NorenStores.userData.EnabledProdTypes.Contains(positionsFilterText))
            {
                segment = positionsFilterText;
            }
            else
            {
                exchGroup = positionsFilterText;
            }
            // When the group maps to exchanges, they are joined with commas and matched exactly,
            // e.g. E1 and E2 give "E1,E2"; when it maps to none, the raw group text is used as a
            // BeginsWith filter.
            Exchanges = NorenStores.userData.GetExchanges(exchGroup);
            if (Exchanges.Count > 0)
            {
                exactMatch = true;
                foreach (string exchange in Exchanges)
                {
                    if (string.IsNullOrWhiteSpace(exchFilter))
                    {
                        exchFilter = exchange;
                    }
                    else
                    {
                        exchFilter = exchFilter + "," + exchange;
                    }
                }
            }
            else
            {
                exchFilter = exchGroup;
            }
            PriResetPositionsGrid("ExchSeg", exchFilter, exactMatch);
            PriResetDlrPositionsGrid("ExchSeg", exchFilter, exactMatch);
            PriResetPositionsGrid("Product", segment, true);
            PriResetDlrPositionsGrid("Product", segment, true);
        }

        /// <summary>
        /// Filters column h of the limits grid to l exactly, or with BeginsWith when l is empty,
        /// and stores l so the timer can reapply it. Nothing changes when the column already
        /// filters on the same text.
        /// </summary>
        public void PriResetLimitsGrid(string h, string l)
        {
            limitsFilterValue = l;
            object currentValue = ParentWindow.dgLimits.Columns[h].AutoFilterValue;
            if (currentValue != null && currentValue.ToString().Equals(limitsFilterValue))
            {
                return;
            }
            ClauseType clause = ClauseType.Equals;
            if (string.IsNullOrEmpty(limitsFilterValue))
            {
                clause = ClauseType.BeginsWith;
            }
            ParentWindow.dgLimits.Columns[h].AutoFilterCriteria = clause;
            ParentWindow.dgLimits.Columns[h].AutoFilterValue = limitsFilterValue;
        }

        /// <summary>
        /// Broker callback for positions requests, run on the UI thread. The third '|'-separated
        /// field of o carries the request id. A reply without that field, or with an id other than
        /// posReqId, is ignored, so after requests 4 and 5 only replies tagged 5 are used.
        /// </summary>
        private void OnPositonHandle_All(ProtoBuf.IExtensible? h, bool l, byte[]? o, byte[]? t)
        {
            ((DispatcherObject)Application.Current).Dispatcher.Invoke(() =>
            {
                string[] _strReqVector = null;
                if (o != null)
                {
                    _strReqVector = System.Text.Encoding.ASCII.GetString(o).Split('|');
                }
                if (_strReqVector == null || (_strReqVector.Length > 2 ? GeneralConvertor.GetLongValue(_strReqVector[2]) : 0) != posReqId) return;
                // When this flag is set, the reply is complete: the positions gathered for it
                // replace the grid's rows, and nothing else is applied from this callback.
                if (l)
                {
                    AppendLog();
                    return;
                }
                // Data messages are staged through PositionResponse; a message that is not a
                // GetPositions reaches it as null and is skipped.
                PositionResponse(h as GetPositions);
            });
        }
    }
}
