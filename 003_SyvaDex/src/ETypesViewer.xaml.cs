/*
 * Shows a searchable list of entities of one selectable type in a grid, and reports the chosen
 * entity back to whoever hosts the control. The view model keeps the selected type string, the
 * matching EntityType value, the type choices allowed for the user's privilege and the current
 * list. The list is read from clientsDb using the type and the search box text. Edits to the
 * search box are debounced by a 300 ms timer before the list is re-queried. clientsDb update
 * actions refresh the list when data for the shown type changes. A letter or digit typed in the
 * grid that the grid's incremental search cannot match is moved into the search box.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using FontAwesome.Sharp;
using SyreVex;
using DevExpress.Mvvm;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Filtering;
using DevExpress.Xpf.Editors.Settings;
using MilaBex;
using static SyvaDex.NorenStores;
using static SyvaDex.UFT_Helper;

namespace SyvaDex;

/// <summary>
///     Interaction logic for ETypesViewer.xaml
/// </summary>
public sealed partial class ETypesViewer : UserControl
{
    /// <summary>
    /// Created in the constructor and used as DataContext; the `!` accesses throughout rely on that
    /// having happened.
    /// </summary>
    private ETypesViewerViewModel? _viewModel;
    /// <summary>
    /// Raised on a row double-click and by the view model's select command, with the current
    /// EntityType and the view model's SelectedEntity.
    /// </summary>
    public EntityDoubleClickedCallback? m_entityDoubleClickedEvent;
    /// <summary>
    /// Debounce timer: every search edit restarts it, so the query runs once, 300 ms after the last
    /// keystroke.
    /// </summary>
    protected DispatcherTimer _dTimer;
    /// <summary>
    /// Raised only around programmatic clearing, so that clearing neither starts the timer nor lets
    /// a pending tick query.
    /// </summary>
    private bool _suppressSearch;

    public ETypesViewer()
    {
        InitializeComponent();
        _viewModel = new ETypesViewerViewModel();
        DataContext = _viewModel;
        // Must follow construction of the view model: its commands reach the search box and grid
        // through this parent reference.
        _viewModel.SetParent(this);
        _dTimer = new DispatcherTimer();
        _dTimer.Interval = TimeSpan.FromMilliseconds(300);
        _dTimer.Tick += DTimer_Tick;
        // Subscribes to clientsDb update actions; OnEntityListUpdated drops notifications for
        // types other than the one shown.
        clientsDb.Add_Actions(OnEntityListUpdated);
        // When the grid's incremental search finds no match, the key caught in PreviewKeyDown is
        // carried over into the search box.
        uft_dgTableView.OnIncSearchFail = TableViewOnOnIncSearchFail;
    }

    /// <summary>
    /// Name of the last letter or digit key pressed in the grid, or empty after any other key.
    /// </summary>
    private string? _lastTypePressedString = string.Empty;

    #region NoneIncIncSearchHook ActionKeys

    /// <summary>
    /// Puts the remembered key text into the search box, focuses it and puts the caret at the end,
    /// so further typing continues after it. Does nothing when no qualifying key was recorded.
    /// </summary>
    private void DTimer_Focus()
    {
        if (string.IsNullOrEmpty(_lastTypePressedString))
        {
            return;
        }

        m_txtSearchBoxText.Text = _lastTypePressedString;
        FocusManager.SetFocusedElement(this, m_txtSearchBoxText);
        Keyboard.Focus(m_txtSearchBoxText);
        m_txtSearchBoxText.CaretIndex = _lastTypePressedString.Length;
    }

    private void TableViewOnOnIncSearchFail()
    {
        DTimer_Focus();
    }

    /// <summary>
    /// A null menu leaves the grid's current menu in place. The state object becomes the menu's
    /// DataContext, so the menu's bindings resolve against the caller's object.
    /// </summary>
    internal void SetContextMenu(ContextMenu? rightClickMenu, object state)
    {
        if (rightClickMenu is null)
        {
            return;
        }

        uft_dg.ContextMenu = rightClickMenu;
        uft_dg.ContextMenu.DataContext = state;
    }

    #endregion

    #region Entity Selection Hook

    public delegate void EntityDoubleClickedCallback(NorenConstants.EntityType typ, string? symbol);

    public void SetSelectionCallback(EntityDoubleClickedCallback funcptr)
    {
        m_entityDoubleClickedEvent = funcptr;
    }

    private void Uft_dg_RowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
    {
        // Reports the view model's SelectedEntity, not a value read from the clicked row.
        m_entityDoubleClickedEvent?.Invoke(_viewModel!.m_enEntityType, _viewModel.SelectedEntity);
    }

    /// <summary>
    /// Copies the current type and selection out through the ref parameters; symbol can receive
    /// null if nothing is selected.
    /// </summary>
    internal void SelectedEntity(ref NorenConstants.EntityType entityType, ref string symbol)
    {
        entityType = _viewModel!.m_enEntityType;
        symbol = _viewModel.SelectedEntity;
    }

    internal string? GetSelectedEntity() => _viewModel!.SelectedEntity;

    /// <summary>
    /// Besides returning the collection, this sets the view model's EntityType to match the
    /// selected type string.
    /// </summary>
    internal ObservableCollection<string> GetCurrentEntityList() => _viewModel!.GetCurrentEntityList();

    internal void EnableEntityListing(bool enableEntitySearch)
    {
        m_txtSearchBoxText.IsEnabled = enableEntitySearch;
        uft_dg.IsEnabled = enableEntitySearch;
    }

    /// <summary>
    /// Replaces the type choices with Symbol and Empty, plus Exch when the user's prop-order flag
    /// is set. The selected type is left as it was.
    /// </summary>
    internal void OnlyCustSearch()
    {
        if (_viewModel!.EntityTypes.Count > 0) _viewModel.EntityTypes.Clear();
        _viewModel.EntityTypes.Add(TextHelper.m_Symbol);
        _viewModel.EntityTypes.Add(TextHelper.m_Empty);
        if (userData.get_PropOrdFlag()) _viewModel.EntityTypes.Add(TextHelper.m_Exch);
    }

    /// <summary>
    /// Remove ignores values that are not present, so this is harmless when called more than once.
    /// </summary>
    internal void OnlyEmptyCustomer()
    {
        _viewModel!.EntityTypes.Remove(TextHelper.m_Empty);
        _viewModel.EntityTypes.Remove(TextHelper.m_Exch);
        _viewModel.EntityTypes.Remove(TextHelper.m_AssetClass);
    }

    /// <summary>
    /// Leaves only Empty and selects it. Through the selectedEntityType setter this switches to
    /// EntityType.ALL, reloads the list and fires the change callback, unless Empty was already
    /// selected.
    /// </summary>
    internal void AddEmptyFirst()
    {
        if (_viewModel!.EntityTypes.Count > 0) _viewModel.EntityTypes.Clear();
        _viewModel.EntityTypes.Add(TextHelper.m_Empty);
        _viewModel.selectedEntityType = TextHelper.m_Empty;
    }

    /// <summary>
    /// The Contains check keeps Empty from being inserted twice on repeated calls.
    /// </summary>
    internal void InsEmptyAtFirst()
    {
        if (!_viewModel!.EntityTypes.Contains(TextHelper.m_Empty))
            _viewModel.EntityTypes.Insert(0, TextHelper.m_Empty);
    }

    internal void OnlyInstSearch()
    {
        if (_viewModel!.EntityTypes.Count > 0) _viewModel.EntityTypes.Clear();
        _viewModel.EntityTypes.Add(TextHelper.m_Symbol);
    }

    internal void AddEntitiesAfterSymbol()
    {
        if (_viewModel!.EntityTypes.Count > 0) _viewModel.EntityTypes.Clear();
        _viewModel.EntityTypes.Add(TextHelper.m_Symbol);
        if (userData.get_PropOrdFlag()) _viewModel.EntityTypes.Add(TextHelper.m_Exch);
    }

    #endregion

    #region Search

    /// <summary>
    /// Skipped while ClearFilterText is assigning. Stopping before starting makes the 300 ms
    /// interval count from this edit. For example, keys typed 100 ms apart produce a single query
    /// 300 ms after the last one.
    /// </summary>
    private void SearchBox_EditValueChanged(object sender, EditValueChangedEventArgs e)
    {
        if (_suppressSearch)
        {
            return;
        }

        if (_dTimer.IsEnabled)
        {
            _dTimer.Stop();
        }

        _dTimer.Start();
    }

    /// <summary>
    /// Stopping the timer here makes one tick run one query. The filter uses the box's current
    /// text, not the text at the time of the edit.
    /// </summary>
    private void DTimer_Tick(object? sender, EventArgs e)
    {
        if (_suppressSearch)
        {
            return;
        }

        _dTimer.Stop();
        _viewModel!.EnityList = clientsDb.Get_Collection_Distinct(_viewModel.m_enEntityType, m_txtSearchBoxText.Text);
    }

    /// <summary>
    /// The flag surrounds the assignment so the change event it raises is ignored. The
    /// selectedEntityType setter calls this and then loads the unfiltered list itself.
    /// </summary>
    internal void ClearFilterText()
    {
        _suppressSearch = true;
        m_txtSearchBoxText.EditValue = string.Empty;
        _suppressSearch = false;
    }

    /// <summary>
    /// Unlike ClearFilterText, this goes through the normal debounce, so an empty-text query
    /// follows 300 ms later.
    /// </summary>
    internal void ClearSearchText()
    {
        m_txtSearchBoxText.EditValue = string.Empty;
    }

    /// <summary>
    /// An empty or null entity leaves the box text unchanged. The selection and focus work is
    /// handed to RunOnStaThreadWhenReady with 250. When the list has rows, the first row is
    /// selected if no entity was given, otherwise the given entity. Focus is set even when the list
    /// is empty, and SelectAll makes the next keystroke replace the text.
    /// </summary>
    public void SetFilterFocus(string? entity)
    {
        if (!string.IsNullOrEmpty(entity))
        {
            m_txtSearchBoxText.Text = entity;
        }

        RunOnStaThreadWhenReady.Invoke(250, () =>
        {
            if (_viewModel!.EnityList != null && _viewModel.EnityList.Count > 0)
            {
                if (string.IsNullOrEmpty(entity))
                {
                    SelectEntity(_viewModel.EnityList[0]);
                }
                else
                {
                    SelectEntity(entity);
                }
            }

            FocusManager.SetFocusedElement(this, m_txtSearchBoxText);
            Keyboard.Focus(m_txtSearchBoxText);
            m_txtSearchBoxText.SelectAll();
        });
    }

    public void SelectFirstEntity()
    {
        if (_viewModel!.EnityList?.Count > 0)
        {
            SelectEntity(_viewModel.EnityList[0]);
        }
    }

    /// <summary>
    /// Reacts only to the type currently shown. It re-queries with the current search text so an
    /// active filter survives the refresh, then focuses the first row.
    /// </summary>
    public void OnEntityListUpdated(NorenConstants.EntityType entityType)
    {
        if (entityType != _viewModel!.m_enEntityType)
        {
            return;
        }

        _viewModel.EnityList = clientsDb.Get_Collection_Distinct(entityType, m_txtSearchBoxText.Text);
        if (_viewModel.EnityList?.Count > 0)
        {
            SelectEntity(_viewModel.EnityList[0]);
        }
    }

    /// <summary>
    /// Requires a non-null list. SelectedEntity is set first, then the grid row is focused. An
    /// entity missing from the list gives IndexOf -1, which is passed on as the list index.
    /// </summary>
    public void SelectEntity(string entity)
    {
        _viewModel!.SelectedEntity = entity;
        var listIndex = _viewModel.EnityList!.IndexOf(entity);
        var rowHandle = uft_dg.GetRowHandleByListIndex(listIndex);
        uft_dgTableView.FocusedRowHandle = rowHandle;
    }

    public void SetEntityChangedCallBack(Action callBack)
    {
        _viewModel!.ChangeEntityCallBack = callBack;
    }

    #endregion

    /// <summary>
    /// Reset on every key so a stale value is never used. Only A–Z, D0–D9 and NumPad0–NumPad9 are
    /// kept, as the Key enum name. For example, pressing A stores "A" and the top-row 5 stores
    /// "D5".
    /// </summary>
    private void Uft_dgTableView_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
        try
        {
            _lastTypePressedString = string.Empty;
            if ((e.Key >= System.Windows.Input.Key.A && e.Key <= System.Windows.Input.Key.Z) ||
                (e.Key >= System.Windows.Input.Key.D0 && e.Key <= System.Windows.Input.Key.D9) ||
                (e.Key >= System.Windows.Input.Key.NumPad0 && e.Key <= System.Windows.Input.Key.NumPad9))
            {
                _lastTypePressedString = e.Key.ToString();
            }
        }
        catch (Exception ex)
        {
            LogException(ex);
            _lastTypePressedString = string.Empty;
        }
    }
}
/// <summary>
/// Holds the entity-type choice, its EntityType equivalent, the listed entities and the selection
/// for ETypesViewer.
/// </summary>
public sealed class ETypesViewerViewModel : BaseViewModel
{

    /// <summary>
    /// Query key for clientsDb and the type reported to callbacks. It is changed by the
    /// selectedEntityType setter and by GetCurrentEntityList.
    /// </summary>
    public NorenConstants.EntityType m_enEntityType = NorenConstants.EntityType.Symbols;
    private Action? _onChangeEntityCallBack;
    private string? _selectedEntity;
    private ObservableCollection<string>? _enityList;
    /// <summary>
    /// Starts as Symbol to match the type selected in the constructor.
    /// </summary>
    private string _gridHeader = TextHelper.m_Symbol;
    private List<string>? _entityTypes;
    private RelayCommand _cmdClearSearch;
    private RelayCommand _cmdFocusSearch;
    private RelayCommand _cmdSelect;
    private RelayCommand _cmdFocusEntityList;
    private string _selectedEntityType;

    public ETypesViewerViewModel()
    {
        EntityTypes = new List<string>();
        cmdClearSearch = new RelayCommand(_btnClearSearchText_click);
        cmdFocusSearch = new RelayCommand(ClickBtnFocusSearch);
        cmdFocusEntityList = new RelayCommand(ClickBtnFocusEntityList);
        cmdSelect = new RelayCommand(ClickBtnSelectEntity);

        // Choices are filled before the type is set. Since _selectedEntityType starts null,
        // assigning Symbol runs the setter: EntityType becomes Symbols and the unfiltered Symbols
        // list is loaded. No parent is set yet, so ClearFilterText is skipped.
        AddEntityLists();
        selectedEntityType = TextHelper.m_Symbol;
    }

    #region Commands

    private void ClickBtnFocusEntityList()
    {
        // Requires SetParent to have been called.
        m_Parent!.uft_dg.Focus();
    }

    private void ClickBtnSelectEntity()
    {
        m_Parent?.m_entityDoubleClickedEvent?.Invoke(m_enEntityType, SelectedEntity);
    }

    private void _btnClearSearchText_click()
    {
        m_Parent!.m_txtSearchBoxText.EditValue = string.Empty;
    }

    private void ClickBtnFocusSearch()
    {
        // Passing empty text keeps the box content and selects the first row, if any.
        m_Parent!.SetFilterFocus(string.Empty);
    }

    #endregion


    private ETypesViewer? m_Parent;

    public void SetParent(ETypesViewer eTypesViewer) => m_Parent = eTypesViewer;
    

    public System.Action? ChangeEntityCallBack
    {
        get => _onChangeEntityCallBack;
        set
        {
            if (Equals(_onChangeEntityCallBack, value)) return;
            _onChangeEntityCallBack = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Builds the type choices by privilege, narrowing from Admin down to Dealer. SAdmin gets Cust
    /// only when the SAdmin access role is enabled. Any privilege not listed leaves the list empty.
    /// Exch is added last, only when the prop-order flag is set.
    /// </summary>
    private void AddEntityLists()
    {

        switch (userData.UserPrivilege)
        {
            default:
                return;
            case NorenConstants.UserPrev.Admin:
                EntityTypes.Add(TextHelper.m_Cust);
                EntityTypes.Add(TextHelper.m_Prods);
                EntityTypes.Add(TextHelper.m_Empty);
                EntityTypes.Add(TextHelper.m_AssetClass);
                EntityTypes.Add(TextHelper.m_Symbol);
                if (userData.get_PropOrdFlag()) EntityTypes.Add(TextHelper.m_Exch);
                break;
            case NorenConstants.UserPrev.SAdmin:
                if (IsRoleEnabled(TextHelper.m_SAdminAccess)) EntityTypes.Add(TextHelper.m_Cust);
                EntityTypes.Add(TextHelper.m_Prods);
                EntityTypes.Add(TextHelper.m_Empty);
                EntityTypes.Add(TextHelper.m_AssetClass);
                EntityTypes.Add(TextHelper.m_Symbol);
                if (userData.get_PropOrdFlag()) EntityTypes.Add(TextHelper.m_Exch);
                break;
            case NorenConstants.UserPrev.DealerAdmin:
                EntityTypes.Add(TextHelper.m_Empty);
                EntityTypes.Add(TextHelper.m_AssetClass);
                EntityTypes.Add(TextHelper.m_Symbol);
                if (userData.get_PropOrdFlag()) EntityTypes.Add(TextHelper.m_Exch);
                break;
            case NorenConstants.UserPrev.DealerTrader:
                EntityTypes.Add(TextHelper.m_AssetClass);
                EntityTypes.Add(TextHelper.m_Symbol);
                if (userData.get_PropOrdFlag()) EntityTypes.Add(TextHelper.m_Exch);
                break;
            case NorenConstants.UserPrev.Dealer:
                EntityTypes.Add(TextHelper.m_Symbol);
                if (userData.get_PropOrdFlag()) EntityTypes.Add(TextHelper.m_Exch);
                break;
        }
    }

    /// <summary>
    /// Maps the selected type string to an EntityType and returns the matching entityStore
    /// collection. An unrecognised string returns a new empty collection and leaves the EntityType
    /// unchanged.
    /// </summary>
    internal ObservableCollection<string> GetCurrentEntityList()
    {
        if (selectedEntityType == TextHelper.m_Symbol)
        {
            m_enEntityType = NorenConstants.EntityType.Symbols;
            return entityStore.GetSymbolEntities();
        }

        if (selectedEntityType == TextHelper.m_Cust)
        {
            m_enEntityType = NorenConstants.EntityType.Clients;
            return entityStore.GetAccounts();
        }

        if (selectedEntityType == TextHelper.m_AssetClass)
        {
            m_enEntityType = NorenConstants.EntityType.AST;
            return entityStore.GetAssetClasses();
        }

        if (selectedEntityType == TextHelper.m_Prods)
        {
            m_enEntityType = NorenConstants.EntityType.Products;
            return entityStore.GetProductEntities(userData.get_LoggedInBroker());
        }

        if (selectedEntityType == TextHelper.m_Empty)
        {
            m_enEntityType = NorenConstants.EntityType.ALL;
            return entityStore.GetAllEntities();
        }

        if (selectedEntityType == TextHelper.m_Exch)
        {
            m_enEntityType = NorenConstants.EntityType.Exchanges;
            // The Exch choice maps to EntityType.Exchanges and reads GetUnsubscribedClients.
            return entityStore.GetUnsubscribedClients();
        }

        return new ObservableCollection<string>();
    }
    

    public string? SelectedEntity
    {
        get => _selectedEntity;
        set
        {
            if (string.Equals(_selectedEntity, value, StringComparison.Ordinal)) return;
            _selectedEntity = value;
            OnPropertyChanged();
        }
    }

    public ObservableCollection<string>? EnityList
    {
        get => _enityList;
        set
        {
            if (Equals(_enityList, value)) return;
            _enityList = value;
            OnPropertyChanged();
        }
    }

    public string gridHeader
    {
        get => _gridHeader;
        set
        {
            if (string.Equals(_gridHeader, value, StringComparison.Ordinal)) return;
            _gridHeader = value;
            OnPropertyChanged();
        }
    }

    public List<string>? EntityTypes
    {
        get => _entityTypes;
        set
        {
            if (Equals(_entityTypes, value)) return;
            _entityTypes = value;
            OnPropertyChanged();
        }
    }

    public RelayCommand cmdClearSearch
    {
        get => _cmdClearSearch;
        set
        {
            if (Equals(_cmdClearSearch, value)) return;
            _cmdClearSearch = value;
            OnPropertyChanged();
        }
    }

    public RelayCommand cmdFocusSearch
    {
        get => _cmdFocusSearch;
        set
        {
            if (Equals(_cmdFocusSearch, value)) return;
            _cmdFocusSearch = value;
            OnPropertyChanged();
        }
    }

    public RelayCommand cmdSelect
    {
        get => _cmdSelect;
        set
        {
            if (Equals(_cmdSelect, value)) return;
            _cmdSelect = value;
            OnPropertyChanged();
        }
    }

    public RelayCommand cmdFocusEntityList
    {
        get => _cmdFocusEntityList;
        set
        {
            if (Equals(_cmdFocusEntityList, value)) return;
            _cmdFocusEntityList = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Order matters. The string is stored and announced, then mapped to an EntityType, and the
    /// matching entityStore getter is called with its result discarded. For a non-empty value, the
    /// header follows the choice, the filter is cleared without querying, and the unfiltered list
    /// is loaded. The change callback runs for any new value, empty included.
    /// </summary>
    public string selectedEntityType
    {
        get => _selectedEntityType;
        set
        {
            if (string.Equals(_selectedEntityType, value, StringComparison.Ordinal)) return;
            _selectedEntityType = value;
            OnPropertyChanged();
            if (_selectedEntityType == TextHelper.m_Symbol)
            {
                m_enEntityType = NorenConstants.EntityType.Symbols;
            }
            else if (_selectedEntityType == TextHelper.m_Cust)
            {
                m_enEntityType = NorenConstants.EntityType.Clients;
                entityStore.GetAccounts();
                // EntityType is already Clients here, so the viewers' OnEntityListUpdated handlers
                // accept this Clients notification. The list they load is then replaced by the
                // unfiltered load below.
                if(userData.UserPrivilege == NorenConstants.UserPrev.SAdmin && IsRoleEnabled(TextHelper.m_SAdminAccess))
                    clientsDb.Fire_Actions(MilaBex.NorenConstants.EntityType.Clients);
            }
            else if (_selectedEntityType == TextHelper.m_AssetClass)
            {
                m_enEntityType = NorenConstants.EntityType.AST;
                entityStore.GetAssetClasses();
            }
            else if (_selectedEntityType == TextHelper.m_Prods)
            {
                m_enEntityType = NorenConstants.EntityType.Products;
                entityStore.GetProductEntities(userData.get_LoggedInBroker());
            }
            else if (_selectedEntityType == TextHelper.m_Empty)
            {
                m_enEntityType = NorenConstants.EntityType.ALL;
                entityStore.GetAllEntities();
            }
            else if (_selectedEntityType == TextHelper.m_Exch)
            {
                m_enEntityType = NorenConstants.EntityType.Exchanges;
                entityStore.GetUnsubscribedClients();
            }
            

            if (!string.IsNullOrEmpty(_selectedEntityType))
            {
                gridHeader = _selectedEntityType;
                m_Parent?.ClearFilterText();
                EnityList = clientsDb.Get_Collection_Distinct(m_enEntityType, string.Empty);
            }
            
            ChangeEntityCallBack?.Invoke();
        }
    }
}
