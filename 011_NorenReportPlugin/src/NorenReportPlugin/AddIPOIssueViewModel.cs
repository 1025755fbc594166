/*
 * Backs a dialog that uploads or modifies an IPO application-number range. The window's combo
 * handlers call LoadSymbols, LoadSymbolsDetails and LoadCategoryDetails, which fill the symbol and
 * category lists and the current IPO and category items from NorenReportPluginStore._IpoStore.
 * ResetAddIPOWin prepares a new upload, and LoadModifyOrder fills the fields from an existing item
 * and turns AllowModify off. The command runs UpdateIPOAppNumber, which validates the fields,
 * packs them into a KeyFields request and sends it through ReqHandler; the reply arrives in
 * OnUpdateAppNumberResponse. SetTargetWin must be called before validation, because validation
 * shows its messages on that window and focuses its boxes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DevExpress.Xpf.Grid;
using SyreVex;
using static SyreVex.ApiConstants;
using OmsProtos;
using ProtoBuf;
using System.Windows;
namespace NorenReportPlugin
{
public class AddIPOIssueViewModel : BaseViewModel
{
    /// <summary>
    /// Owner window for validation messages and the source of the start and end boxes to focus. It
    /// is null until SetTargetWin is called.
    /// </summary>
    AddIPOIssueWin _targetWin;

    /// <summary>
    /// Exchanges offered for selection; the constructor fills this with NSE and BSE.
    /// </summary>
    private List<string> _EnabledExch;
    public List<string> EnabledExch
    {
        get => _EnabledExch;
        set
        {
            // A List does not override Equals, so this is a reference check. Only assigning a
            // different list raises PropertyChanged; adding items to the same list does not.
            if (Equals(_EnabledExch, value)) return;
            _EnabledExch = value;
            OnPropertyChanged("EnabledExch");
        }
    }

    private string _Exchange;
    public string Exchange
    {
        get => _Exchange;
        set
        {
            // The comparison is ordinal, so a value that differs only in case counts as a change
            // and raises PropertyChanged.
            if (string.Equals(_Exchange, value, StringComparison.Ordinal))
                return;
            _Exchange = value;
            OnPropertyChanged("Exchange");
        }
    }

    private ObservableCollection<string> _SymbolsList;
    public ObservableCollection<string> SymbolsList
    {
        get => _SymbolsList;
        set
        {
            if (Equals(_SymbolsList, value)) return;
            _SymbolsList = value;
            OnPropertyChanged("SymbolsList");
        }
    }

    private string _SelectedSymbol;
    public string SelectedSymbol
    {
        get => _SelectedSymbol;
        set
        {
            if (string.Equals(_SelectedSymbol, value, StringComparison.Ordinal))
                return;
            _SelectedSymbol = value;
            OnPropertyChanged("SelectedSymbol");
        }
    }

    private ObservableCollection<string> _CategoryList;
    public ObservableCollection<string> CategoryList
    {
        get => _CategoryList;
        set
        {
            if (Equals(_CategoryList, value)) return;
            _CategoryList = value;
            OnPropertyChanged("CategoryList");
        }
    }

    private string _SelectedCategory;
    public string SelectedCategory
    {
        get => _SelectedCategory;
        set
        {
            if (string.Equals(_SelectedCategory, value, StringComparison.Ordinal))
                return;
            _SelectedCategory = value;
            OnPropertyChanged("SelectedCategory");
        }
    }

    private string _StartAppNumber;
    public string StartAppNumber
    {
        get => _StartAppNumber;
        set
        {
            if (string.Equals(_StartAppNumber, value, StringComparison.Ordinal))
                return;
            _StartAppNumber = value;
            OnPropertyChanged("StartAppNumber");
        }
    }

    private string _EndAppNumber;
    public string EndAppNumber
    {
        get => _EndAppNumber;
        set
        {
            if (string.Equals(_EndAppNumber, value, StringComparison.Ordinal))
                return;
            _EndAppNumber = value;
            OnPropertyChanged("EndAppNumber");
        }
    }
    
    private bool _IsDefault;
    public bool IsDefault
    {
        get => _IsDefault;
        set
        {
            if (_IsDefault == value) return;
            _IsDefault = value;
            OnPropertyChanged("IsDefault");
        }
    }

    private bool _IsSME;
    public bool IsSME
    {
        get => _IsSME;
        set
        {
            if (_IsSME == value) return;
            _IsSME = value;
            OnPropertyChanged("IsSME");
        }
    }

    /// <summary>
    /// Details for the selected exchange and symbol. This may be null: LoadSymbolsDetails checks
    /// for null, and LoadModifyOrder reads it through ?.
    /// </summary>
    private IPOListItem _CurrentIpoItem;
    public IPOListItem CurrentIpoItem
    {
        get => _CurrentIpoItem;
        set
        {
            if (Equals(_CurrentIpoItem, value)) return;
            _CurrentIpoItem = value;
            OnPropertyChanged("CurrentIpoItem");
        }
    }
    
    private CategoryItem _CurrentCatItem;
    public CategoryItem CurrentCatItem
    {
        get => _CurrentCatItem;
        set
        {
            if (Equals(_CurrentCatItem, value)) return;
            _CurrentCatItem = value;
            OnPropertyChanged("CurrentCatItem");
        }
    }

    private string _WindowTitle = "New IPO App Upload";
    public string WindowTitle
    {
        get => _WindowTitle;
        set
        {
            if (string.Equals(_WindowTitle, value, StringComparison.Ordinal))
                return;
            _WindowTitle = value;
            OnPropertyChanged("WindowTitle");
        }
    }
    
    private string _CompanyName;
    public string CompanyName
    {
        get => _CompanyName;
        set
        {
            if (string.Equals(_CompanyName, value, StringComparison.Ordinal))
                return;
            _CompanyName = value;
            OnPropertyChanged("CompanyName");
        }
    }

    /// <summary>
    /// True for a new upload. LoadModifyOrder sets it to false, and ResetAddIPOWin sets it back to
    /// true.
    /// </summary>
    private bool _AllowModify = true;
    public bool AllowModify
    {
        get => _AllowModify;
        set
        {
            if (_AllowModify == value) return;
            _AllowModify = value;
            OnPropertyChanged("AllowModify");
        }
    }

    private RelayCommand _cmdUpdateAppNumber;
    public RelayCommand cmdUpdateAppNumber
    {
        get => _cmdUpdateAppNumber;
        set
        {
            if (Equals(_cmdUpdateAppNumber, value)) return;
            _cmdUpdateAppNumber = value;
            OnPropertyChanged("cmdUpdateAppNumber");
        }
    }

    public AddIPOIssueViewModel()
    {
        // The command only forwards to UpdateIPOAppNumber, so validation and sending both happen
        // there.
        cmdUpdateAppNumber = new RelayCommand(() => { UpdateIPOAppNumber(); });
        EnabledExch = new List<string>();
        SymbolsList = new ObservableCollection<string>();
        CategoryList = new ObservableCollection<string>();
        EnabledExch.Add("NSE");
        EnabledExch.Add("BSE");
    }


    public void SetTargetWin(AddIPOIssueWin win)
    {
        _targetWin = win;
    }

    /// <summary>
    /// Returns every field to its new-upload state, then picks defaults: the first symbol of the
    /// current list, and Retail as the category when the list has it, else the first category.
    /// </summary>
    public void ResetAddIPOWin()
    {
        WindowTitle = "New IPO App Upload";
        AllowModify = true;
        CurrentIpoItem = null;
        StartAppNumber = string.Empty;
        EndAppNumber = string.Empty;
        IsDefault = false;
        IsSME = false;
        SelectedSymbol = string.Empty;
        SelectedCategory = string.Empty;
        // The setter ignores equal values. Clearing Exchange first makes the assignment of NSE
        // raise PropertyChanged even when Exchange already was NSE.
        Exchange = string.Empty;
        Exchange = "NSE";
        CompanyName = string.Empty;

        // The lists are not reloaded here, so the defaults come from whatever lists were last
        // loaded.
        if (SymbolsList != null && SymbolsList.Count > 0)
        {
            SelectedSymbol = SymbolsList[0];
        }

        if (CategoryList != null && CategoryList.Count > 0)
        {
            if (CategoryList.Contains("Retail"))
            {
                SelectedCategory = "Retail";
            }
            else
            {
                SelectedCategory = CategoryList[0];
            }
        }
    }

    /// <summary>
    /// Refreshes CurrentIpoItem and CurrentCatItem from the current Exchange, SelectedSymbol and
    /// SelectedCategory; the lists are left unchanged.
    /// </summary>
    public void LoadIPOWin()
    {
        CurrentIpoItem = NorenReportPluginStore._IpoStore.GetIPOSymbolDetails(Exchange, SelectedSymbol);
        LoadCategoryDetails(SelectedCategory, SelectedSymbol);
    }
    
    public void LoadSymbols(string Exch)
    {
        // A blank entry is appended when the list has none, and the first entry is then selected.
        // For example, a store result of [A, B] becomes [A, B, ""] and selects A, while an empty
        // result becomes [""] and selects the blank.
        SymbolsList = NorenReportPluginStore._IpoStore.GetSymbolsList(Exch);
        if (!SymbolsList.Contains(String.Empty))
            SymbolsList.Add(String.Empty);

        if (SymbolsList != null && SymbolsList.Count > 0)
        {
            SelectedSymbol = SymbolsList[0];
        }
    }
    
    public void LoadSymbolsDetails(string Symbol)
    {
        // IsDefault and IsSME are cleared on each symbol change, before the details are looked up.
        IsDefault = false;
        IsSME = false;
        CurrentIpoItem = NorenReportPluginStore._IpoStore.GetIPOSymbolDetails(Exchange, Symbol);
        if (CurrentIpoItem != null)
        {
            // CategoryList takes the item's own list, and a blank entry is added when absent.
            // Retail is then preferred, otherwise the first entry is used, and that category's
            // details are loaded.
            CategoryList = CurrentIpoItem.CategoryList;
            if (!CategoryList.Contains(String.Empty))
                CategoryList.Add(String.Empty);
            CompanyName = CurrentIpoItem.CompanyName;
            if (CategoryList.Count > 0)
            {
                if (CategoryList.Contains("Retail"))
                {
                    SelectedCategory = "Retail";
                }
                else
                {
                    SelectedCategory = CategoryList[0];
                }

                LoadCategoryDetails(SelectedCategory, Symbol);
            }
        }
    }

    public void LoadCategoryDetails(string Category, string Symbol)
    {
        // The lookup key is the symbol and category joined by a hyphen; for example, symbol ABC
        // and category Retail give ABC-Retail.
        string _Key = Symbol + "-" + Category;
        CurrentCatItem = NorenReportPluginStore._IpoStore.GetIPOCatDetails(_Key);
    }
    
    /// <summary>
    /// Fills the dialog from an existing item. The symbol and category are matched against the
    /// lists already loaded, so a value missing from those lists becomes empty rather than being
    /// added.
    /// </summary>
    public void LoadModifyOrder(IPOListItem item)
    {
        Exchange = item.Exchange;
        if (SymbolsList.Contains(item.Symbol))
            SelectedSymbol = item.Symbol;
        else
            SelectedSymbol = string.Empty;

        if (CategoryList.Contains(item.CategoryName))
            SelectedCategory = item.CategoryName;
        else
            SelectedCategory = string.Empty;
        
        // Marks modify mode before the details are reloaded for the chosen values.
        AllowModify = false;
        CurrentIpoItem = NorenReportPluginStore._IpoStore.GetIPOSymbolDetails(Exchange, SelectedSymbol);
        LoadCategoryDetails(SelectedCategory, SelectedSymbol);
        CompanyName = CurrentIpoItem?.CompanyName;
        StartAppNumber = item.StartAppNumber;
        EndAppNumber = item.EndAppNumber;
        // A non-blank BoardType sets IsSME. A blank one leaves IsSME as it was.
        if(!string.IsNullOrWhiteSpace(item.BoardType))
            IsSME = true;
        WindowTitle = "Modify IPO App Upload";
    }
    

    /// <summary>
    /// Sends nothing when validation fails. The keys follow a fixed order: symbol, start number,
    /// end number, category, Y or N for IsDefault, then SME only when IsSME is set. A request
    /// therefore has five or six keys, for example ABC, 100, 199, Retail, N.
    /// </summary>
    public void UpdateIPOAppNumber()
    {
        if (ValidateFields())
        {
            KeyFields _response = new KeyFields();
            _response.Keys.Add(SelectedSymbol);
            _response.Keys.Add(StartAppNumber);
            _response.Keys.Add(EndAppNumber);
            _response.Keys.Add(SelectedCategory);
            if (IsDefault)
                _response.Keys.Add("Y");
            else
                _response.Keys.Add("N");
            
            if(IsSME)
                _response.Keys.Add("SME");
            // The reply is delivered to OnUpdateAppNumberResponse.
            ReqHandler.UpdateAppNumberIPO(OnUpdateAppNumberResponse, Exchange, _response);
        }
    }

    /// <summary>
    /// The checks run in order and stop at the first failure. Each failure shows a message, and for
    /// the number fields it also focuses the matching box on the target window.
    /// </summary>
    public bool ValidateFields()
    {
        if (string.IsNullOrEmpty(Exchange))
        { 
            NorenReportPluginStore.uftactions.ShowMessageBox(_targetWin, "Test", "Please select Exchange.", IconType.Information);
            return false;
        }

        if (string.IsNullOrEmpty(SelectedSymbol) || SymbolsList == null || SymbolsList?.Count <= 0)
        {
            NorenReportPluginStore.uftactions.ShowMessageBox(_targetWin, "Test", "Please select Symbol.", IconType.Information);
            return false;
        }

        if (string.IsNullOrEmpty(SelectedCategory) || CategoryList == null && CategoryList?.Count <= 0)
        {
            NorenReportPluginStore.uftactions.ShowMessageBox(_targetWin, "Test", "Please select Category.", IconType.Information);
            return false;
        }

        if (!IsValidNUmber(StartAppNumber))
        {
            NorenReportPluginStore.uftactions.ShowMessageBox(_targetWin, "Test", "Please enter valid Start Application Number.", IconType.Information);
            _targetWin.startAppBox.Focus(); 
            return false;
        }

        if (!IsValidNUmber(EndAppNumber))
        {
            NorenReportPluginStore.uftactions.ShowMessageBox(_targetWin, "Test", "Please enter valid End Application Number.", IconType.Information);
            _targetWin.endAppBox.Focus();
            return false;
        }

        // Equal numbers pass. Start 100 with end 50 fails, because 50 < 100.
        if (GeneralConvertor.GetLongValue(EndAppNumber) < GeneralConvertor.GetLongValue(StartAppNumber))
        {
            NorenReportPluginStore.uftactions.ShowMessageBox(_targetWin, "Test", "End Application Number should be greater than Start Application Number", IconType.Information);
            _targetWin.endAppBox.Focus();
            return false;
        }

        // The length limits are checked only after the numeric and range checks have passed.
        if (StartAppNumber.Length > 14)
        {
            NorenReportPluginStore.uftactions.ShowMessageBox(_targetWin, "Test", "Start Application Number should be upto 14 character only.", IconType.Information);
            _targetWin.startAppBox.Focus();
            return false;
        }
        
        if (EndAppNumber.Length > 14)
        {
            NorenReportPluginStore.uftactions.ShowMessageBox(_targetWin, "Test", "End Application Number should be upto 14 character only.", IconType.Information);
            _targetWin.endAppBox.Focus();
            return false;
        }
        return true;
    }
    
    /// <summary>
    /// This function used for checked entered proper number
    /// </summary>
    public bool IsValidNUmber(string strQty)
    {
        // Null or empty input fails. Otherwise the GetLongValue result must be above zero for the
        // value to count as valid.
        if (string.IsNullOrEmpty(strQty))
        {
           return false;
        }

        if (GeneralConvertor.GetLongValue(strQty) <= 0)
            return false;

        return true;

    }
    
    
    public void OnUpdateAppNumberResponse(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
    {
        // The body runs on the UI thread through the dispatcher because it shows a message box.
        // The UTF-8 payload text is shown, owned by the main window, only for a response that is
        // not marked as the end.
        Application.Current.Dispatcher.Invoke(() =>
        {

            if (!IsEndofResp)
            {
                NorenReportPluginStore.uftactions.ShowMessageBox(Application.Current.MainWindow, "Response", Payload.UTF8ByteToString(),
                    IconType.Information);
            }
        });
    }
}
}
