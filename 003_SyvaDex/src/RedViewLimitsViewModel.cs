/*
 * Keeps the data behind a limits view: a grid of per-entity limit rows, a positions grid, and
 * lists of underlying SPAN margin and scrip-group margin. A selection in the entity viewer set by
 * SetTUIReport calls SendLimitsReq. That method clears every list, then asks the ReqBroker for
 * limits, positions and margins for one entity, or in refresh-all mode for the viewer's whole
 * entity list. The broker callbacks do their work through the application dispatcher. Limit rows
 * are matched by an "entity:level" key in a shared dictionary, so a placeholder row can be swapped
 * for the real reply. Position replies are dropped unless they carry the current request counter.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid.Themes;
using MilaBex;
using OmsProtos;
using ProtoBuf;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using SyvaDex.UFT_Stores;
using static SyreVex.GeneralConvertor;

namespace SyvaDex;

public sealed class RedViewLimitsViewModel : BaseWinViewModel
{

    /// <summary>
    /// Entity viewer that supplies the selected entity and the entity list.
    /// SetTUIReport(ETypesViewer) must have set it before SendLimitsReq, Resend_AddReq,
    /// SendResendAllocation or a change of bRefreshAll run, because each of them dereferences it.
    /// </summary>
    private ETypesViewer TUI;
    /// <summary>
    /// Tag passed with every positions request. It is fixed from isUpdate when SetTUIReport runs,
    /// so a later change of isUpdate keeps the old tag until that method is called again.
    /// </summary>
    private string _posReqTag;
    public ObservableCollection<string> _enabledSegExchanges = new ObservableCollection<string>();

    public ObservableCollection<string> _enabledProducts = new ObservableCollection<string>();


    private string _accID = string.Empty;

    private string _selectedExchange;

    private string _selectedProduct;

    private string _underlyingHeader = UFTCommonLabels.cpqr;

    private RelayCommand _cmdBtnAll;

    private GridLength _underlyingHeight = new GridLength(1, GridUnitType.Auto);

    private int _RowSpanVal = 3;

    public bool bResendAllocEnabled = true;

    private bool _underlyingVisible;

    private bool _bDisRefreshAll;

    private RelayCommand _cmdResndAlloc;

    private RelayCommand _cmdDayAllocHist;
    private RelayCommand _cmdBlockFunds;

    private ObservableCollectionCore<RedParamItem> _redParamList;
    private ObservableCollectionCore<PositionsItem> _positionsList;
    private ObservableCollectionCore<RedUndMarginItem> _underlyingMarginList;
    private ObservableCollectionCore<RedScripGroupMargin> _srcScripGrpInfo;
    private RedParamItem _selectedItem;
    private PositionsItem _selectedPositionItem;
    private bool _isExchSegment;
    private int _comboindex;
    private bool _isUpdate;
    private bool _bRefreshAll;
    public bool bRefreshAll_pos;
    private bool _isReqFromUpd;
    /// <summary>
    /// Maps "entityId:level" to the rows shown for that key. A list holds one row, or two once a
    /// default placeholder has been followed by a real reply; the placeholder stays at index 0. It
    /// holds the same row objects as ViewLimitsList, so ClearLimits empties both together.
    /// </summary>
    private Dictionary<string, List<RedParamItem>> _updEntytDict;

    #region View/UI BEHAVIOUR Objects
    //Brush objects
    private static System.Windows.Media.Brush _brush_LmtChngd = null;
    private static System.Windows.Media.Brush _brush_ShoulFilld = null;
    private static System.Windows.Media.Brush _brush_Success = null;
    public static System.Windows.Media.Brush brush_LmtChngd { get => _brush_LmtChngd; set { _brush_LmtChngd = value; save_brush_settings(); } }
    public static System.Windows.Media.Brush brush_ShoulFilld { get => _brush_ShoulFilld; set { _brush_ShoulFilld = value; save_brush_settings(); } }
    /// <summary>
    /// Setting a non-null brush rebinds the limits grid of the shared view model, so converters
    /// that read this brush are evaluated again.
    /// </summary>
    public static System.Windows.Media.Brush brush_Success { get => _brush_Success; set { _brush_Success = value; if (brush_Success != null) { NorenStores.redViewLimitsViewModel?.ReloadRedGrid(); } } }


    /// <summary>
    /// Takes the success brush from the current DevExpress theme's column-header border brush. If
    /// the resource is not found it stays null, and save_brush_settings then writes nothing.
    /// </summary>
    static RedViewLimitsViewModel()
    {
        _brush_Success = Application.Current.TryFindResource(new TableViewThemeKeyExtension() { ResourceKey = TableViewThemeKeys.ColumnHeaderBorderBrushKey, ThemeName = DevExpress.Xpf.Core.ApplicationThemeHelper.ApplicationThemeName }) as Brush;
    }

    /// <summary>
    /// Request counter. It is raised once per batch of positions requests and sent with each one;
    /// Handle_ClientPositions drops any reply whose counter differs, so replies to an older
    /// selection never reach PositionsList.
    /// </summary>
    public long msgCounter = 0;

    /// <summary>
    /// Foregrounds of the limits grids (LimitsForegroundConverter): a value that rose (green), one
    /// that fell (red) and any other (the text colour of the system).
    /// </summary>
    public static Brush brush_LimitUp = Brushes.Green;
    public static Brush brush_LimitDown = Brushes.Red;

    public static Brush GreenParse() => brush_LimitUp;

    public static Brush RedParse() => brush_LimitDown;

    /// <summary>
    /// Fallback foreground: the system control-text brush, used for values that neither rose nor
    /// fell.
    /// </summary>
    public static Brush Parse() => SystemColors.ControlTextBrush;

    /// <summary>
    /// The settings key of the "refresh all positions" choice.
    /// </summary>
    private const string KEY_ViewMode = nameof(KEY_ViewMode);
    #endregion View/UI BEHAVIOUR Objects

    public RedViewLimitsViewModel()
    {
        PositionsList = [];
        UnderlyingMarginList = [];
        srcScripGrpInfo = [];
        ViewLimitsList = [];
        _updEntytDict = [];
        cmdBtnAll = new RelayCommand(() => { Resend_AddReq(); });
        cmdResndAlloc = new RelayCommand(() => { SendResendAllocation(); });
        cmdBlockFunds = new RelayCommand(() => { ViewBlockReason(); });
        cmdDayAllocHist = new RelayCommand(() => { ViewDayAllocHistory(); });
        // The refresh-all-positions choice is read from the settings store with false as default.
        // Assigning it through the property also writes it back when it is true.
        bRefreshAllPos = NorenStores.settingsStore.GetValue(KEY_ViewMode, false);
        // The refresh-all check box is disabled when the entity-limits view setting key is not set
        // for this view.
        bDisRefreshAll = !UFT_Helper.IsSettingKeyForView(DatabaseHelper.KEY_ENTITY_LIMITS);
    }

    public void SetTUIReport(ETypesViewer vm)
    {
        this.TUI = vm;
        // The viewer's selection and entity-change callbacks are set on each call; a later call
        // replaces them.
        TUI.SetSelectionCallback(SendLimitsReq);
        // The entity-changed callback is the SetTUIReport method group, so each entity change
        // re-evaluates the resend-allocation flag.
        TUI.SetEntityChangedCallBack(SetTUIReport);

        // "VL_POS" for ordinary requests and "VL_UPD_POS" when update mode is on.
        _posReqTag = !isUpdate ? "VL_POS" : "VL_UPD_POS";
        isReqFromUpd = _isUpdate == true ? true : false;
    }

    public RelayCommand cmdBtnAll
    {
        get => _cmdBtnAll;
        set
        {
            if (object.Equals(_cmdBtnAll, value)) return;
            _cmdBtnAll = value;
            RaisePropertyChanged(nameof(cmdBtnAll));
        }
    }

    public string SelectedAccountId
    {
        get => _accID;
        set
        {
            if (string.Equals(_accID, value, StringComparison.Ordinal)) return;
            _accID = value;
            RaisePropertyChanged(nameof(SelectedAccountId));
        }
    }

    public string SelectedExchange
    {
        get => _selectedExchange;
        set
        {
            if (string.Equals(_selectedExchange, value, StringComparison.Ordinal)) return;
            _selectedExchange = value;
            // bResndAllocEnabl depends on the exchange and product choices, so a binding to it
            // must be told to re-read.
            RaisePropertyChanged(nameof(bResndAllocEnabl));
            RaisePropertyChanged(nameof(SelectedExchange));
        }
    }

    /// <summary>
    /// Selected eg: NC, OTC,..
    /// </summary>
    public string SelectedProduct
    {
        get => _selectedProduct;
        set
        {
            if (string.Equals(_selectedProduct, value, StringComparison.Ordinal)) return;
            _selectedProduct = value;
            RaisePropertyChanged(nameof(bResndAllocEnabl));
            RaisePropertyChanged(nameof(SelectedProduct));
        }
    }

    public string UnderlyingHeader
    {
        get => _underlyingHeader;
        set
        {
            if (string.Equals(_underlyingHeader, value, StringComparison.Ordinal)) return;
            _underlyingHeader = value;
            RaisePropertyChanged(nameof(UnderlyingHeader));
        }
    }

    public GridLength UnderlyingHeight
    {
        get => _underlyingHeight;
        set
        {
            if (_underlyingHeight == value) return;
            _underlyingHeight = value;
            RaisePropertyChanged(nameof(UnderlyingHeight));
        }
    }


    public bool bUnderlyingVisible
    {
        get => _underlyingVisible;
        set
        {
            if (_underlyingVisible == value) return;
            _underlyingVisible = value;
            RaisePropertyChanged(nameof(bUnderlyingVisible));
        }
    }

    public bool bDisRefreshAll
    {
        get { return _bDisRefreshAll; }
        set
        {
            if (_bDisRefreshAll == value) return;
            _bDisRefreshAll = value;
            RaisePropertyChanged(nameof(bDisRefreshAll));
        }
    }
    public int RowSpanVal
    {
        get => _RowSpanVal;
        set
        {
            if (_RowSpanVal == value) return;
            _RowSpanVal = value;
            RaisePropertyChanged(nameof(RowSpanVal));
        }
    }


    public bool bResndAllocEnabl
    {
        // True only when the stored flag is set and the exchange and product are both unset or
        // both ALL. For example, exchange ALL with a specific product gives false. The setter
        // stores only the flag; the selection test is applied on each read.
        get => this.bResendAllocEnabled && (((this.SelectedExchange == null) && (this.SelectedProduct == null)) || ((this.SelectedExchange == UFTCommonLabels.ALL) && (this.SelectedProduct == UFTCommonLabels.ALL)) ? true : false);
        set
        {
            if (this.bResendAllocEnabled == value) return;
            this.bResendAllocEnabled = value;
            RaisePropertyChanged(nameof(bResndAllocEnabl));
        }
    }

    public RelayCommand cmdResndAlloc
    {
        get
        {
            return _cmdResndAlloc;
        }
        set
        {
            if (object.Equals(_cmdResndAlloc, value)) return;
            _cmdResndAlloc = value;
            RaisePropertyChanged(nameof(cmdResndAlloc));
        }
    }

    public RelayCommand cmdDayAllocHist
    {
        get
        {
            return _cmdDayAllocHist;
        }
        set
        {
            if (object.Equals(_cmdDayAllocHist, value)) return;
            _cmdDayAllocHist = value;
            RaisePropertyChanged(nameof(cmdDayAllocHist));
        }
    }
    public RelayCommand cmdBlockFunds
    {
        get
        {
            return _cmdBlockFunds;
        }
        set
        {
            if (object.Equals(_cmdBlockFunds, value)) return;
            _cmdBlockFunds = value;
            RaisePropertyChanged(nameof(cmdBlockFunds));
        }
    }

    public ObservableCollectionCore<RedParamItem> ViewLimitsList
    {
        get => _redParamList;
        set
        {
            if (object.Equals(_redParamList, value)) return;
            _redParamList = value;
            RaisePropertyChanged(nameof(ViewLimitsList));
        }
    }

    public ObservableCollectionCore<PositionsItem> PositionsList
    {
        get => _positionsList;
        set
        {
            if (object.Equals(_positionsList, value)) return;
            _positionsList = value;
            RaisePropertyChanged(nameof(PositionsList));
        }
    }

    public ObservableCollectionCore<RedUndMarginItem> UnderlyingMarginList
    {
        get => _underlyingMarginList;
        set
        {
            if (object.Equals(_underlyingMarginList, value)) return;
            _underlyingMarginList = value;
            RaisePropertyChanged(nameof(UnderlyingMarginList));
        }
    }

    public ObservableCollectionCore<RedScripGroupMargin> srcScripGrpInfo
    {
        get => _srcScripGrpInfo;
        set
        {
            if (object.Equals(_srcScripGrpInfo, value)) return;
            _srcScripGrpInfo = value;
            RaisePropertyChanged(nameof(srcScripGrpInfo));
        }
    }

    public RedParamItem SelectedItem
    {
        get => _selectedItem;
        set
        {
            if (object.Equals(_selectedItem, value)) return;
            _selectedItem = value;
            RaisePropertyChanged(nameof(SelectedItem));
        }
    }

    public PositionsItem SelectedPositionItem
    {
        get => _selectedPositionItem;
        set
        {
            if (object.Equals(_selectedPositionItem, value)) return;
            _selectedPositionItem = value;
            RaisePropertyChanged(nameof(SelectedPositionItem));
        }
    }

    public bool isExchSegment
    {
        get => _isExchSegment;
        set
        {
            if (_isExchSegment == value) return;
            _isExchSegment = value;
            RaisePropertyChanged(nameof(isExchSegment));
            // The exchange combo's items depend on this flag, so the collection getter is told to
            // rebuild from segments or exchanges.
            RaisePropertyChanged(nameof(EnabledSegExchanges));
        }
    }

    public int comboindex
    {
        get => _comboindex;
        set
        {
            if (_comboindex == value) return;
            _comboindex = value;
            RaisePropertyChanged(nameof(comboindex));
        }
    }

    public bool isUpdate
    {
        get => _isUpdate;
        set
        {
            if (_isUpdate == value) return;
            _isUpdate = value;
            RaisePropertyChanged(nameof(isUpdate));
            // Leaving update mode turns refresh-all off, which re-enables the entity list in the
            // viewer, and empties the positions, margin and limits grids.
            if (_isUpdate == false)
            {
                bRefreshAll = false;
                //clear consolidated positions
                ClearPositions();
                ClearUnderlyingSPANMargin();
                //clear consolidated limits
                ClearLimits();
            }
        }
    }

    public bool bRefreshAll
    {
        get => _bRefreshAll;
        set
        {
            if (_bRefreshAll == value) return;
            _bRefreshAll = value;
            RaisePropertyChanged(nameof(bRefreshAll));
            // Refresh-all mode disables entity listing in the viewer, and turning it off
            // re-enables it. TUI must already be set.
            TUI.EnableEntityListing(!_bRefreshAll);
        }
    }

    public bool bRefreshAllPos
    {
        get => bRefreshAll_pos;
        set
        {
            if (bRefreshAll_pos == value) return;
            bRefreshAll_pos = value;
            RaisePropertyChanged(nameof(bRefreshAllPos));
            // Persisted at once, so the choice survives the next start (read back in the
            // constructor).
            NorenStores.settingsStore.SetValue(KEY_ViewMode, bRefreshAll_pos, false);
        }
    }

    public ObservableCollection<string> EnabledSegExchanges
    {
        get
        {
            // Rebuilt on each read: ALL first, then the user's exchange segments or exchanges,
            // depending on isExchSegment. Each read also resets comboindex to 0, so the combo goes
            // back to ALL whenever the list is re-read.
            _enabledSegExchanges.Clear();
            _enabledSegExchanges.Add(UFTCommonLabels.ALL);
            if (isExchSegment)
            {
                foreach (var item in NorenStores.userData.UserExchSegs)
                    _enabledSegExchanges.Add(item);
            }
            else
            {
                foreach (var item in NorenStores.userData.UserExchs)
                    _enabledSegExchanges.Add(item);
            }
            comboindex = 0;
            return _enabledSegExchanges;
        }
    }

    public ObservableCollection<string> EnabledProducts
    {
        get
        {
            // Rebuilt on each read with ALL first, followed by the user's products.
            _enabledProducts.Clear();
            _enabledProducts.Add(UFTCommonLabels.ALL);
            foreach (var item in NorenStores.userData.UserProducts)
                _enabledProducts.Add(item);
            return _enabledProducts;
        }
    }

    public bool isReqFromUpd
    {
        get => _isReqFromUpd;
        set
        {
            if (_isReqFromUpd == value) return;
            _isReqFromUpd = value;
            RaisePropertyChanged(nameof(isReqFromUpd));
        }
    }

    public void Handle_ParamResp(RedParam _param, bool isError, string mesg)
    {
        RedParamItem paramitem = null;
        try
        {
            // Rows are keyed by entity id and level. Fill_ViewLimitsList stores its placeholder
            // under a key of the same shape.
            string key = _param.Limits.EntityId + ":" + RedParamItem.GetLevel(_param);
            if (_updEntytDict.ContainsKey(key))
            {
                if (_updEntytDict[key].Count == 1)
                {
                    paramitem = _updEntytDict[key][0];
                    // A placeholder row is removed from the grid and replaced by a new row built
                    // from the reply. The placeholder stays in the dictionary list at index 0 and
                    // the new row goes to index 1, so later replies for the key take the count-2
                    // branch and update index 1.
                    if (paramitem.isDefaultValue)
                    {
                        //remove from the list
                        ViewLimitsList.Remove(paramitem);
                        //create item with def value
                        paramitem = new RedParamItem();
                        paramitem.Update_Param(_param);
                        _updEntytDict[key].Add(paramitem);
                        // add to the list
                        ViewLimitsList.Add(paramitem);
                    }
                    else
                    {
                        // A real row already exists, so the reply is written into it in place
                        // rather than adding a second row.
                        paramitem.Update_Param(_param);
                    }
                }
                else if (_updEntytDict[key].Count == 2)
                {
                    paramitem = _updEntytDict[key][1];
                    paramitem.Update_Param(_param);
                }
            }
            else
            {
                // First reply for this key: a new row is added to both the dictionary and the
                // grid.
                paramitem = new RedParamItem();
                paramitem.Update_Param(_param);
                _updEntytDict.Add(key, new List<RedParamItem>() { paramitem });
                ViewLimitsList.Add(paramitem);
            }
            // isError only picks the trace message; the row handling above is the same either way.
            if (isError)
            {
                UFT_Helper.ShowLogMessage("Default Values for: " + _param.Limits.EntityId, string.Empty, MilaBex.NorenConstants.LogMsgType.TRACE);

            }
            else
            {
                UFT_Helper.ShowLogMessage("Limits received: " + _param.Limits.EntityId, string.Empty, MilaBex.NorenConstants.LogMsgType.TRACE);
            }

        }
        catch (Exception ex)
        {
            UFT_Helper.ShowLogMessage("Exception in Handle_ParamResp 0", string.Empty, MilaBex.NorenConstants.LogMsgType.ERROR);
            UFT_Helper.LogException(ex);
        }
    }

    /// <summary>
    /// Applies a pushed limits update using the same one-or-two-row rules as Handle_ParamResp, but
    /// only for keys already present: an update for an unknown entity and level adds no row. Limits
    /// are assigned directly onto the row's redParam instead of going through Update_Param.
    /// </summary>
    internal void HandleParamUpdate(Limits limits)
    {
        RedParamItem paramitem = null;
        try
        {
            string key = limits.EntityId + ":" + RedParamItem.GetLevel(limits);
            if (_updEntytDict.ContainsKey(key))
            {
                if (_updEntytDict[key].Count == 1)
                {
                    paramitem = _updEntytDict[key][0];
                    if (paramitem.isDefaultValue)
                    {
                        //remove from the list
                        ViewLimitsList.Remove(paramitem);
                        //create item with def value
                        paramitem = new RedParamItem();
                        paramitem.redParam.Limits = limits;
                        _updEntytDict[key].Add(paramitem);
                        // add to the list
                        ViewLimitsList.Add(paramitem);
                    }
                    else
                    {
                        paramitem.redParam.Limits = limits;
                    }
                }
                else if (_updEntytDict[key].Count == 2)
                {
                    paramitem = _updEntytDict[key][1];
                    paramitem.redParam.Limits = limits;
                }
            }

        }
        catch (Exception ex)
        {
            UFT_Helper.ShowLogMessage("Exception in Handle_ParamResp 0", string.Empty, MilaBex.NorenConstants.LogMsgType.ERROR);
            UFT_Helper.LogException(ex);
        }
    }


    /// <summary>
    /// Handle response from endpoint
    /// </summary>
    /// <param name="_positions"></param>
    public void Handle_Positions(GetPositions _positions)
    {
        // Each reply becomes one new row; rows are never merged here. Matching replies against the
        // request counter is done by Handle_ClientPositions.
        PositionsItem positionItem = new PositionsItem(_positions, false,false,false,false,false);
        PositionsList.Add(positionItem);
    }



    public void ClearPositions()
    {

        try
        {
            //signalent all rows disposed and are not gonna get update
            foreach (var item in PositionsList)
            {
                item.Clean_UP();
            }
            PositionsList.Clear();
        }
        catch (Exception ex)
        {
            UFT_Helper.LogException(ex);
        }
    }
    /// <summary>
    /// The dictionary and the grid must be emptied together; otherwise Handle_ParamResp would
    /// update rows that are no longer shown.
    /// </summary>
    public void ClearLimits()
    {
        _updEntytDict.Clear();
        ViewLimitsList.Clear();
    }
    /// <summary>
    /// Undoes what an underlying-margin error sets: the header goes back to its base text, the
    /// section to auto height and hidden, and the row span to 3.
    /// </summary>
    public void ClearUnderlyingSPANMargin()
    {
        UnderlyingMarginList.Clear();
        srcScripGrpInfo.Clear();
        UnderlyingHeader = UFTCommonLabels.cpqr;
        UnderlyingHeight = new GridLength(1, GridUnitType.Auto);
        bUnderlyingVisible = false;
        RowSpanVal = 3;
    }

    public void Resend_AddReq()
    {
        string entityId = string.Empty;
        NorenConstants.EntityType entityType = NorenConstants.EntityType.CLIENT;
        // Defaults to CLIENT with an empty id; the viewer overwrites both with its current
        // selection.
        TUI.SelectedEntity(ref entityType, ref entityId);
        SendLimitsReq(entityType, entityId);

    }

    /// <summary>
    /// Resend request based on the selected UserType from UI
    /// </summary>
    /// <param name="_etype"></param>
    /// <param name="_entity"></param>
    public void SendLimitsReq(NorenConstants.EntityType _etype, string _entity)
    {
        // All grids are cleared before validation, so a rejected request still leaves them empty.
        ClearLimits();
        ClearPositions();
        ClearUnderlyingSPANMargin();

        // A single-entity request needs an entity id. In refresh-all mode the entity is taken from
        // TUI.GetCurrentEntityList instead.
        if (!bRefreshAll && string.IsNullOrEmpty(_entity))
        {
            UFT_Helper.ShowMessageBox(null, UFTCommonLabels.SLECT_USER_ID, UFTCommonLabels.HEADER_WARN, NorenConstants.IconType.WARNING);
            return;
        }

        // Records whether this request was made in update mode.
        if (isUpdate)
            isReqFromUpd = true;
        else
            isReqFromUpd = false;

        try
        {
            RedGetParamInput _getParam = new RedGetParamInput();
            // Filters are only set in update mode. An exchange of ALL or blank sends no exchange
            // filter; otherwise isExchSegment decides whether the value goes to ExchSeg or
            // Segment. The product is converted to the client-group form first.
            if (isUpdate)
            {
                if (!string.IsNullOrWhiteSpace(SelectedExchange) && SelectedExchange != UFTCommonLabels.ALL)
                {
                    if (isExchSegment == true)
                        _getParam.ExchSeg = SelectedExchange;
                    else
                        _getParam.Segment = SelectedExchange;
                }

                if (!string.IsNullOrWhiteSpace(SelectedProduct) && SelectedProduct != UFTCommonLabels.ALL)
                    _getParam.Product = ExchProd_Data.ConvertProduct(SelectedProduct, NorenConstants.UFTDataForm.ClientGroup);
            }

            if (!bRefreshAll)
            {
                // New counter value for this single-entity batch, so positions replies to any
                // earlier request are ignored.
                msgCounter++;
                // Adds a placeholder limits row and sends the limits request for the entity.
                Fill_ViewLimitsList(_etype, _entity, _getParam, true);


                MilaBex.ReqBroker.SendGetPositionsInt(Handle_ClientPositions, _entity, bRefreshAll, _posReqTag, msgCounter.ToString());

                // Margin requests go out only for the Clients entity type; other types get limits
                // and positions only.
                if (_etype == NorenConstants.EntityType.Clients)
                {
                    MilaBex.ReqBroker.SendGetUnderlyingMargin(_entity, Handle_UnderlyingMargin);
                    MilaBex.ReqBroker.SendGetScripGrpMargin(_entity, Handle_ScripGrpMargin);
                }

            }
            else
            {

                var clients = TUI.GetCurrentEntityList();
                // A null or empty entity list ends the request with the grids already cleared.
                if (clients == null) return;
                if (clients.Count == 0) return;
                UFT_Helper.ShowLogMessage("SENDING REQS", string.Empty, MilaBex.NorenConstants.LogMsgType.ERROR);
                UFT_Helper.ShowLogMessage("SENDING REQS", string.Empty, MilaBex.NorenConstants.LogMsgType.ERROR);
                // Grid notifications are held while replies may arrive in the same pass, and
                // released by the EndUpdate calls at the end of this branch.
                if (!ViewLimitsList.IsLockUpdate) ViewLimitsList.BeginUpdate();
                if (!PositionsList.IsLockUpdate) PositionsList.BeginUpdate();
                if (_etype == NorenConstants.EntityType.CLIENT)
                {
                    // For CLIENT, the entity id is the cWsOms label with cDest removed, not a
                    // selected client.
                    _getParam.EntityId = UFTCommonLabels.cWsOms.Replace(UFTCommonLabels.cDest, string.Empty);
                    // The Active variants are used only for users with the RMS role whose
                    // privilege is neither Client nor CG; everyone else gets the NonActive
                    // variants. In this branch !bRefreshAll is always false.
                    if (NorenStores.userData.EnabledSegSet.Contains(NorenConstants.UserGroupRoles.RMS) && NorenStores.userData.UserPrivilege != NorenConstants.UserPrev.Client && NorenStores.userData.UserPrivilege != NorenConstants.UserPrev.CG)
                    {

                        if (isUpdate)
                        {
                            MilaBex.ReqBroker.ReqGetActiveUpdEntityLimits(Handle_ParamResp, _getParam, !bRefreshAll);
                        }
                        else
                        {
                            MilaBex.ReqBroker.ReqGetActiveEntityLimits(Handle_ParamResp, _getParam, null, true);
                        }
                    }
                    else
                    {
                        if (isUpdate)
                        {
                            MilaBex.ReqBroker.ReqGetNonActiveUpdEntityLimits(Handle_ParamResp, _getParam, !bRefreshAll);
                        }
                        else
                        {
                            MilaBex.ReqBroker.ReqGetNonActiveEntityLimits(Handle_ParamResp, _getParam, null, true);
                        }
                    }
                }
                else
                {
                    string cStrings = null;
                    if (clients != null && clients.Count >= 1)
                    {
                        // The first entity goes into EntityId and the rest into EntityIdLists,
                        // each prefixed for the level. For a list [A, B, C] with prefix P this
                        // gives EntityId "PA" and the list "PB", "PC".
                        cStrings = string.Concat(UFT_Helper.GetPropNameForLevel(_etype), clients[0]);
                        _getParam.EntityId = cStrings;
                        for (int i = 1; i < clients.Count; i++)
                        {
                            var client = clients[i];
                            _getParam.EntityIdLists.Add(string.Concat(UFT_Helper.GetPropNameForLevel(_etype), client));
                        }
                        if (isUpdate)
                        {
                            MilaBex.ReqBroker.ReqGetUpdEntityLimits(Handle_ParamResp, _getParam, !bRefreshAll);
                        }
                        else
                        {
                            MilaBex.ReqBroker.ReqGetLmtsEntityLimits(Handle_ParamResp, _getParam, null, true);
                        }
                    }
                }


                // Positions for the whole list are requested only when the saved
                // refresh-all-positions option is on.
                if (bRefreshAllPos)
                    Send_PositionsReqAll();

                if (ViewLimitsList.IsLockUpdate)
                    ViewLimitsList.EndUpdate();
                if (PositionsList.IsLockUpdate)
                    PositionsList.EndUpdate();
            }

        }
        catch (Exception ex) { UFT_Helper.LogException(ex); }

    }

    public void Handle_UnderlyingMargin(IExtensible responseValue, bool isError, byte[] erromesg, byte[] reqPayload)
    {

        // The handler body runs through the application dispatcher because it changes bound
        // properties and collections.
        Application.Current.Dispatcher.Invoke(delegate
        {
            if (isError == true)
            {
                string umesg = null;
                if (erromesg != null)
                {
                    // Error bytes are decoded as ASCII and appended to the header. A null error
                    // leaves the header at its base text.
                    umesg = System.Text.Encoding.ASCII.GetString(erromesg);
                }

                this.UnderlyingHeader = UFTCommonLabels.cpqr + umesg;
                // On error the section is shown at star height with a row span of 0.
                // ClearUnderlyingSPANMargin restores these values.
                this.UnderlyingHeight = new GridLength(1, GridUnitType.Star);
                this.bUnderlyingVisible = true;
                this.RowSpanVal = 0;

                UFT_Helper.ShowLogMessage("Underlying SPAN Margin Error: " + umesg + " DT Rows: " + this.UnderlyingMarginList.Count.ToString(), string.Empty, MilaBex.NorenConstants.LogMsgType.TRACE);
            }
            else
            {
                // The success path deserializes the raw payload into RedUnderlyingMargin rather
                // than using responseValue; a null result adds nothing.
                RedUnderlyingMargin _responseValue = MilaBex.UFT_Convertor.ProtoDeSerializer<RedUnderlyingMargin>(reqPayload, true);
                if (_responseValue != null)
                {
                    foreach (var item in _responseValue.Underlyings)
                    {
                        //update devider in string to readable format
                        RedParamItem.UpdateSeparators(item);
                        this.UnderlyingMarginList.Add(new RedUndMarginItem(item));
                    }
                }

            }
        });
    }

    public void Handle_ScripGrpMargin(IExtensible responseValue, bool isError, byte[] erromesg, byte[] reqPayload)
    {
        Application.Current.Dispatcher.Invoke(delegate
        {
            if (isError == true)
            {
                string umesg = null;
                if (erromesg != null)
                {
                    umesg = System.Text.Encoding.ASCII.GetString(erromesg);
                }
                UFT_Helper.ShowLogMessage("SPANMrgn ScripGroup Error: " + umesg + " DT Rows: " + this.srcScripGrpInfo.Count.ToString(), string.Empty, MilaBex.NorenConstants.LogMsgType.TRACE);
            }
            else
            {
                RedScripGroupMargin _responseValue = responseValue as RedScripGroupMargin;
                if (_responseValue == null) return;
                // Exposure and buy exposure are converted with factor 100, and only when the
                // protobuf field is present. Fields that are absent stay unset.
                if (_responseValue.ShouldSerializeExposure()) _responseValue.Exposure = PriceConvertor.dConvertPaisaToRupees(_responseValue.Exposure, 100);
                if (_responseValue.ShouldSerializeBuyExposure()) _responseValue.BuyExposure = PriceConvertor.dConvertPaisaToRupees(_responseValue.BuyExposure, 100);

                
                this.srcScripGrpInfo.Add(_responseValue);
            }
        });
    }

    /// <summary>
    /// Send positions request
    /// </summary>
    private void Send_PositionsReqAll()
    {
        string pType = null;
        // Any product other than ALL is converted to the client-group form; ALL is passed through
        // as it is.
        if (SelectedProduct != UFTCommonLabels.ALL)
            pType = ExchProd_Data.ConvertProduct(SelectedProduct, NorenConstants.UFTDataForm.ClientGroup);
        else
            pType = SelectedProduct;

        UFT_Helper.ShowLogMessage(string.Format("Positions for {0}-{1}", SelectedExchange, SelectedProduct), UFTCommonLabels.POSTIONS, NorenConstants.LogMsgType.ERROR);

        // UF and RD privileges use the all-positions request; other privileges use per-user
        // positions requests.
        if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.UF || NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.RD)
        {
            // One counter value is shared by every request in this batch, so each of their replies
            // passes the check in Handle_ClientPositions.
            msgCounter++;
            var _input = new GetAllPositions();
            // When an exchange group (not a segment) is chosen, one request is sent per segment of
            // that group.
            if (!isExchSegment && !string.IsNullOrEmpty(SelectedExchange) && SelectedExchange != UFTCommonLabels.ALL)
            {
                var tmpexchseg = NorenStores.userData.GetGroupExchSegs(SelectedExchange);
                foreach (var item in tmpexchseg)
                {
                    // The same input object is reused across the loop, so its segment and product
                    // are reset before being set again for each request.
                    _input.ResetExchSeg();
                    _input.ResetProduct();
                    if (!string.IsNullOrEmpty(item) && item != UFTCommonLabels.ALL) _input.ExchSeg = item;
                    if (!string.IsNullOrEmpty(pType) && pType != UFTCommonLabels.ALL) _input.Product = pType;

                    MilaBex.ReqBroker.SendGetAllPositionsInt(Handle_ClientPositions, _input, _posReqTag, msgCounter.ToString(), string.Empty);
                }
            }
            else
            {
                // A segment or ALL selection sends a single request, filtered only by the fields
                // that are not ALL or empty.
                if (!string.IsNullOrEmpty(SelectedExchange) && SelectedExchange != UFTCommonLabels.ALL) _input.ExchSeg = SelectedExchange;
                if (!string.IsNullOrEmpty(pType) && pType != UFTCommonLabels.ALL) _input.Product = pType;
                MilaBex.ReqBroker.SendGetAllPositionsInt(Handle_ClientPositions, _input, _posReqTag, msgCounter.ToString(), string.Empty);
                return;
            }

        }
        else
        {
            msgCounter++;
            // The branch that iterates UserExchSegs runs only when the exchange is ALL and a
            // specific product is chosen.
            if (!isExchSegment && !string.IsNullOrEmpty(SelectedExchange) && SelectedExchange != UFTCommonLabels.ALL)
            {
                foreach (var item in NorenStores.userData.GetGroupExchSegs(SelectedExchange))
                    MilaBex.ReqBroker.SendGetUserPositionsInt(Handle_ClientPositions, item, pType, _posReqTag, msgCounter.ToString());
            }
            else if (SelectedExchange == UFTCommonLabels.ALL && pType != UFTCommonLabels.ALL)
            {
                foreach (var item in NorenStores.userData.UserExchSegs)
                    MilaBex.ReqBroker.SendGetUserPositionsInt(Handle_ClientPositions, item, pType, _posReqTag, msgCounter.ToString());
            }
            else
            {
                // Covers the case of a selected exchange segment, and of ALL exchange with ALL
                // product, with one request for the selection as it is.
                MilaBex.ReqBroker.SendGetUserPositionsInt(Handle_ClientPositions, SelectedExchange, pType, _posReqTag, msgCounter.ToString());
            }

        }



    }

    /// <summary>
    /// Send limits request to selected user
    /// </summary>
    /// <param name="_etype"></param>
    /// <param name="_entity"></param>
    public void Fill_ViewLimitsList(NorenConstants.EntityType _etype, string _entity, RedGetParamInput _getParam, bool isSingleItem)
    {
        // Overwrites any EntityId already in the input with the level prefix plus the entity.
        _getParam.EntityId = UFT_Helper.GetPropNameForLevel(_etype) + _entity;
        if (!_updEntytDict.ContainsKey(_getParam.EntityId))
        {
            // Placeholder row for the entity. It is stored under "EntityId:Level", the key
            // Handle_ParamResp builds, so the first real reply can replace it.
            RedParamItem _paramItem = UFT_Helper.GetParamItem(_etype, _entity, _getParam);
            ViewLimitsList.Add(_paramItem);
            _updEntytDict.Add(_getParam.EntityId + ":" + _paramItem.Level, new List<RedParamItem>() { _paramItem });
        }

        // When isSingleItem is false, only the placeholder row is added and no request is sent.
        if (isSingleItem)
        {
            if (isUpdate)
            {
                // Update mode asks for the entity's limits. Otherwise limits for all levels of the
                // client are requested.
                MilaBex.ReqBroker.ReqGetEntityLimits(Handle_ParamResp, _getParam, !bRefreshAll, _entity);
            }
            else
            {
                MilaBex.ReqBroker.RequestClientLimitsAllLvl(Handle_ParamResp, _getParam, _entity, true);
            }
        }

    }

    /// <summary>
    /// Broker callback for limits replies. Error replies are ignored. The ASCII request payload is
    /// used as the party id and passed on as the message text. A payload equal to
    /// UFTConstants.cs9k2f8k drops the reply. The rest goes to the shared view model in
    /// NorenStores, not necessarily this instance.
    /// </summary>
    public void Handle_ParamResp(IExtensible responseValue, bool isError, byte[] erromesg, byte[] reqPayload)
    {

        Application.Current.Dispatcher.Invoke(delegate
         {
             if (isError == false)
             {
                 RedParam _responseValue = responseValue as RedParam;
                 string partyId = null;
                 if (reqPayload != null)
                 {
                     partyId = System.Text.Encoding.ASCII.GetString(reqPayload);
                     if (partyId == UFTConstants.cs9k2f8k)
                         return;
                 }
                 NorenStores.redViewLimitsViewModel.Handle_ParamResp(_responseValue, false, partyId);
             }
         });
    }

    /// <summary>
    /// Resend all allocation in the client list view
    /// </summary>
    public void SendResendAllocation()
    {

        // Resends allocation for every entity currently listed in the viewer, not only the
        // selected one.
        MilaBex.ReqBroker.ResendAllocationUpdateLimits(TUI.GetCurrentEntityList());
    }

    /// <summary>
    /// Enables resend allocation only for clients
    /// </summary>
    void SetTUIReport()
    {
        string selentity = string.Empty;
        NorenConstants.EntityType senetype = NorenConstants.EntityType.CLIENT;
        // Resend allocation is allowed only when the selected entity type is Clients. Exchange and
        // product still gate bResndAllocEnabl.
        TUI.SelectedEntity(ref senetype, ref selentity);

        if (senetype == NorenConstants.EntityType.Clients)
        {
            bResndAllocEnabl = true;
        }
        else
        {
            bResndAllocEnabl = false;
        }
    }

    /// <summary>
    /// Used to enable/disable refresh all check box;
    /// </summary>
    void UpdatePosenabled()
    {
        // Disables the refresh-all check box when the entity-limits view setting key is set, and
        // enables it otherwise.
        if (UFT_Helper.IsSettingKeyForView(DatabaseHelper.KEY_ENTITY_LIMITS))
            bDisRefreshAll = true;
        else
            bDisRefreshAll = false;
    }

    public static void load_brush_settings()
    {
        // The stored value holds two brush ids joined by '|': changed-limit first, should-fill
        // second.
        var result = UFT_SettingStore.GetSetting(UFTConstants.KEY_COLOR, false);
        if (result != null)
        {
            try
            {
                string[] brushes = result.Value.Split('|');
                // Each assignment goes through the property setter, which saves the settings again
                // when brush_Success is set. A value without '|' throws after the first brush is
                // assigned; the empty catch keeps that brush and leaves the second unchanged.
                brush_LmtChngd = UFT_Helper.GetBrushFromID(brushes[0]);
                brush_ShoulFilld = UFT_Helper.GetBrushFromID(brushes[1]);
            }
            catch
            {
            }
        }
    }
    public static void save_brush_settings()
    {
        // Nothing is saved while no success brush is set. A null changed or should-fill brush is
        // saved as an empty part.
        if (brush_Success == null) return;
        var brushes = brush_LmtChngd?.ToString() + "|" + brush_ShoulFilld?.ToString();
        UFT_SettingStore.SaveSetting(UFTConstants.KEY_COLOR, brushes, string.Empty);


    }
    public void ReloadRedGrid()
    {
        // The setter ignores assigning the same instance, so the list is set to null first and
        // then restored. That raises two change notifications and makes the grid rebind.
        var lst = ViewLimitsList;
        ViewLimitsList = null;
        ViewLimitsList = lst;
    }
    public void ViewDayAllocHistory()
    {
        // The shared history view model is created on first use. A missing selection passes a null
        // entity.
        if (NorenStores.dayAllocHistoryViewModel == null) NorenStores.dayAllocHistoryViewModel = new DayAllocHistoryViewModel();
        NorenStores.dayAllocHistoryViewModel.InvokeDayAllocHistory(SelectedItem?.Entity);
    }

    private void ViewBlockReason()
    {
        // Only UF and RD users can open the block-funds window, and only with a selected row.
        // Other users get a warning with the same text under the cjtt header.
        if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.UF || NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.RD)
        {
            if (SelectedItem==null)
            {
                UFT_Helper.ShowMessageBox(null, UFTCommonLabels.SELECT_RECORD, UFTCommonLabels.cjtr, NorenConstants.IconType.WARNING);
                return;
            }
            NorenStores.uft_GCommands.OpenWindow("BlockFundsWin", new object[] { SelectedItem.Entity });
        }
        else
        {
            UFT_Helper.ShowMessageBox(null, UFTCommonLabels.SELECT_RECORD, UFTCommonLabels.cjtt, NorenConstants.IconType.WARNING);
        }
    }

    private void Handle_ClientPositions(IExtensible responseValue, bool isError, byte[] erromesg, byte[] reqPayload)
    {
        Application.Current.Dispatcher.Invoke(delegate
        {
            var payload = new string[] { };
            if (reqPayload != null)
            {
                // The request payload is split on '|'. The third field is the counter sent with
                // the request: for "a|b|5", 5 is compared with msgCounter and the reply is kept
                // only if they are equal.
                payload = System.Text.Encoding.ASCII.GetString(reqPayload).Split('|');
            }
            // A missing payload or one with fewer than three fields gives 0, which matches only
            // before any request has raised the counter.
            var payloadid = payload.Length > 2 ? GetLongValue(payload[2]) : 0;

            if (payloadid != msgCounter) return;
            if (isError == true)
            {
                // Errors are only logged; no row is added.
                UFT_Helper.ShowLogMessage("RMS: Positions Req Receive " + payload[0] + " " + "GridCnt" + PositionsList.Count.ToString(), string.Empty, MilaBex.NorenConstants.LogMsgType.TRACE);
            }
            else
            {
                Handle_Positions(responseValue as GetPositions);
            }
        });
    }
}
