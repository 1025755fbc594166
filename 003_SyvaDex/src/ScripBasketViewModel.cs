/*
 * A WPF view model behind a window that adds, views, modifies and deletes scrip baskets of three
 * kinds: margin, restricted and allowed. Do_LoadScripBasket sets the basket kind and the form
 * mode, resets the form and sets the title, button text, check states and role-based button
 * visibility. Picking an exchange loads its products and instruments and points the host's scrip
 * search box at a matching key; scrips picked there become rows in ScripsList. The main button
 * validates the form, builds a ScripBasket request from the rows and sends it through ReqBroker.
 * Lookups are answered by relay callbacks that switch to the UI thread and update the view model
 * held in NorenStores.scripBasketViewModel. Set_Host must run before any method that uses
 * `_host!`.
 */
using MilaBex;
using SyreVex;
using OmsProtos;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SyvaDex.UFT_Stores;
using static MilaBex.NorenConstants;
using static SyvaDex.UFTConstants;
using static MilaBex.UFT_Convertor;
using static SyvaDex.UFT_Helper;
using static MilaBex.ReqBroker;
using UFTDataForm = MilaBex.NorenConstants.UFTDataForm;

namespace SyvaDex;

public sealed class ScripBasketViewModel : BaseWinViewModel
{
    /// <summary>
    /// The window whose controls this view model drives directly (search box, combos, text boxes);
    /// null until Set_Host, and every `_host!` use depends on it having been set.
    /// </summary>
    private ScripBasketWindow? _host;

    private string _winTittle;
    private string _btnText;

    /// <summary>
    /// Public field behind SelectedExchange; writing it directly skips the setter, so the product
    /// and instrument lists are not reloaded.
    /// </summary>
    public string _selectedExchange;

    private ObservableCollection<string> _instrumentsList = new();
    private string _selectedInstr;

    private string _selectedProduct;
    private List<string> _prodList;

    private string _basketName;
    private string _percentage;
    ScripBasketGridData? _selectedScrip;

    private ObservableCollection<ScripBasketGridData> _scripsList;
    private ObservableCollection<string> _assignedCats;

    private string? _selectedBasketName;
    private ObservableCollection<string>? _scripBasketNames;

    private RelayCommand _cmdDefBtn;
    private RelayCommand _cmdRefreshBasketInfo;
    private RelayCommand _cmdClearList;
    private RelayCommand _cmdApplyMargin;
    private RelayCommand _cmdDeleteScrip;

    private Visibility _visibilityTextBasket = Visibility.Visible;
    private Visibility _visibilityCtrlBasket;
    private Visibility _visibilityDefBtn = Visibility.Visible;

    private Visibility _visibilityBtnAdd;
    private Visibility _visibilityBtnMod;
    private Visibility _visibilityBtnView;
    private Visibility _visibilityBtnDelete;

    private bool _allowModCheck = true;
    private bool _enaMargin = true;
    private bool _showMargin = true;

    private bool _IsDefBtnEnabled = true;
    private bool _IsResBtnEnabled = true;

    private bool _chkStateAdd;
    private bool _chkStateMod;
    private bool _chkStateView;
    private bool _chkStateDelete;

    /// <summary>
    /// Basket kind and form mode, normally set together by Do_LoadScripBasket; they decide which
    /// ReqBroker calls are made, which checks IsValidUserEntry runs and which edits are refused.
    /// </summary>
    public ScripBaskType _basketType = ScripBaskType.MarginBaskType;
    public UFTDataForm _uftDataForm = UFTDataForm.UFTAdd;

    /// <summary>
    /// Lets the window start Do_AddScripBtn, for example when a scrip is confirmed in the search
    /// box.
    /// </summary>
    public Action AddScripAction;

    /// <summary>
    /// Every collection is created here, so the Clear calls in the reset paths never find a null
    /// list; cmdRefreshBasketInfo runs Do_Delete_Scrips, which clears the rows and asks again for
    /// the selected basket.
    /// </summary>
    public ScripBasketViewModel()
    {
        AddScripAction = Do_AddScripBtn;
        cmdDefBtn = new RelayCommand(Do_xAdd_DefBtn);
        cmdRefreshBasketInfo = new RelayCommand(Do_Delete_Scrips);
        cmdClearList = new RelayCommand(Do_ClearScripList);
        cmdApplyMargin = new RelayCommand(Do_ApplyMargin);
        cmdDeleteScrip = new RelayCommand(Do_DeleteScripBtn);

        ScripsList = new ObservableCollection<ScripBasketGridData>();
        ScripBasketNames = new ObservableCollection<string>();
        AssignedCats = new ObservableCollection<string>();

        InstrumnetsList = new ObservableCollection<string>();
    }

    /// <summary>
    /// Stores the window and starts the scrip search on the NSE cash-market prefix, the same key
    /// SelectedInstr falls back to when no instrument is chosen.
    /// </summary>
    public void Set_Host(ScripBasketWindow host)
    {
        _host = host;
        host.ScripsearchTextBox.SetSearchKey(NorenStores.NOREN_NSE_CM_PREFIX);
    }
    /// <summary>
    /// Basket side and product option begin as Buy and MIS until SetBasketOption or a binding
    /// changes them.
    /// </summary>
    private bool _isBuyBasket = true;
    private UFTConstants.BasketOption _productOption = UFTConstants.BasketOption.MIS;
    private string _selectedOrderType;

    /// <summary>
    /// The side of the basket's orders (Buy / Sell option).
    /// </summary>
    public bool IsBuyBasket
    {
        get => _isBuyBasket;
        set { if (_isBuyBasket == value) return; _isBuyBasket = value; OnPropertyChanged(nameof(IsBuyBasket)); }
    }

    /// <summary>
    /// The product option of the basket's orders (MIS or trailing offset).
    /// </summary>
    public UFTConstants.BasketOption ProductOption
    {
        get => _productOption;
        set { if (_productOption == value) return; _productOption = value; OnPropertyChanged(nameof(ProductOption)); }
    }

    /// <summary>
    /// The order type chosen for the basket's orders.
    /// </summary>
    public string SelectedOrderType
    {
        get => _selectedOrderType;
        set { if (_selectedOrderType == value) return; _selectedOrderType = value; OnPropertyChanged(nameof(SelectedOrderType)); }
    }

    /// <summary>
    /// Applies an option of the window's radio buttons to the basket of the listed scrips: Buy and
    /// Sell set the side, MIS and trailing offset the product option. An empty basket keeps the
    /// options as they are.
    /// </summary>
    public void SetBasketOption(ObservableCollection<ScripBasketGridData> scrips, UFTConstants.BasketOption option)
    {
        // With no rows there is nothing to apply the option to, so the current side and product
        // option are left untouched.
        if (scrips == null || scrips.Count == 0)
            return;
        switch (option)
        {
            case UFTConstants.BasketOption.Buy: IsBuyBasket = true; break;
            case UFTConstants.BasketOption.Sell: IsBuyBasket = false; break;
            // Any option other than Buy or Sell is taken as a product option, so MIS and the
            // trailing offset both land here.
            default: ProductOption = option; break;
        }
    }

    /// <summary>
    /// A recent index was picked: the scrip search looks in it.
    /// </summary>
    public void OnChangingIndex()
    {
        // The null-conditional chain means a missing host or an empty selection leaves the current
        // search key as it is.
        string index = _host?.RecentIndexComboBox.SelectedItem?.ToString();
        if (!string.IsNullOrEmpty(index))
            _host.ScripsearchTextBox.SetSearchKey(index);
    }

    /// <summary>
    /// A scrip of the combined list was picked: it is shown in the scrip search, ready to be
    /// added.
    /// </summary>
    public void OnChangedCombinedScripCombobox()
    {
        string scrip = _host?.CombinedScripComboBox.SelectedItem?.ToString();
        if (!string.IsNullOrEmpty(scrip))
            _host.ScripsearchTextBox.UpdateWatchListData(scrip);
    }

    /// <summary>
    /// Copies the combo's text; with no host or no selection the order type becomes null.
    /// </summary>
    public void OnChangedOrderType()
    {
        SelectedOrderType = _host?.OrderTypeComboBox.SelectedItem?.ToString();
    }

    #region UI Properties

    public string WinTittle
    {
        get => _winTittle;
        set
        {
            // Ordinal comparison, so only a real change in text raises PropertyChanged.
            if (string.Equals(_winTittle, value, System.StringComparison.Ordinal)) return;
            _winTittle = value;

            OnPropertyChanged(nameof(WinTittle));
        }
    }

    public string BtnText
    {
        get => _btnText;
        set
        {
            if (string.Equals(_btnText, value, System.StringComparison.Ordinal)) return;
            _btnText = value;

            OnPropertyChanged(nameof(BtnText));
        }
    }

    public string SelectedExchange
    {
        get => _selectedExchange;
        set
        {
            if (string.Equals(_selectedExchange, value, System.StringComparison.Ordinal)) return;

            if (value == null) return;

            _selectedExchange = value;
            OnPropertyChanged(nameof(SelectedExchange));

            // ProdList gets a new list object, so the product combo's binding sees the change.
            ProdList = NorenStores.userData.GetProductTypes(_selectedExchange,
                                                                                 UFTConstants.OrderMode.Default,
                                                                                 false, false, false, string.Empty);

            InstrumnetsList.Clear();
            // Going through the SelectedInstr setter sends the search back to the NSE cash-market
            // prefix. If the exchange has no instruments, the key stays there.
            SelectedInstr = string.Empty;
            if (_host != null)
                _host.CmbSeachInstr.SelectedIndex = -1;

            List<string>? instrsTypes =
                NorenStores.userData.GetInstruments(_selectedExchange, false);

            // A null instrument list from the store leaves InstrumnetsList empty, and
            // SelectedInstr stays empty.
            if (instrsTypes != null)
            {
                foreach (string instrumentType in instrsTypes)
                {
                    InstrumnetsList.Add(instrumentType);
                }
            }

            if (InstrumnetsList.Count > 0)
                SelectedInstr = InstrumnetsList[0];
        }
    }

    /// <summary>
    /// Read from the store on each get and never announced through PropertyChanged.
    /// </summary>
    public List<string>? ExchList => NorenStores.userData.UserExchSegs;

    /// <summary>
    /// Each non-empty instrument scopes the scrip search to "exchange:instrument:"; an empty one
    /// resets it to the NSE cash-market prefix. Both paths use `_host!`, so the host must already
    /// be set.
    /// </summary>
    public string SelectedInstr
    {
        get => _selectedInstr;
        set
        {
            if (string.Equals(_selectedInstr, value, System.StringComparison.Ordinal)) return;

            _selectedInstr = value;
            OnPropertyChanged(nameof(SelectedInstr));

            if (!string.IsNullOrEmpty(_selectedInstr))
            {
                _host!.ScripsearchTextBox.SetSearchKey($"{SelectedExchange}:{_selectedInstr}:");
            }
            else
            {
                _host!.ScripsearchTextBox.SetSearchKey(NorenStores.NOREN_NSE_CM_PREFIX);
            }

        }
    }

    public ObservableCollection<string> InstrumnetsList
    {
        get => _instrumentsList;
        set
        {
            // ObservableCollection does not override Equals, so this is a reference check: a new
            // collection with the same items still raises the change.
            if (Equals(_instrumentsList, value)) return;
            _instrumentsList = value;
            OnPropertyChanged(nameof(InstrumnetsList));
        }
    }

    public string SelectedProduct
    {
        get => _selectedProduct;
        set
        {
            if (string.Equals(_selectedProduct, value, System.StringComparison.Ordinal)) return;

            _selectedProduct = value;
            OnPropertyChanged(nameof(SelectedProduct));
        }
    }

    /// <summary>
    /// The product types for SelectedExchange, replaced whenever the exchange changes.
    /// </summary>
    public List<string> ProdList
    {
        get => _prodList;
        set
        {
            if (Equals(_prodList, value)) return;
            _prodList = value;
            OnPropertyChanged(nameof(ProdList));
        }
    }

    public string BasketName
    {
        get => _basketName;
        set
        {
            if (string.Equals(_basketName, value, System.StringComparison.Ordinal)) return;

            _basketName = value;
            OnPropertyChanged(nameof(BasketName));
        }
    }

    /// <summary>
    /// Kept as text and parsed where it is used. Do_AddScripBtn and IsValidUserEntry accept 0 to
    /// 1000 inclusive, and Do_ApplyMargin copies it to every row.
    /// </summary>
    public string Percentage
    {
        get => _percentage;
        set
        {
            if (string.Equals(_percentage, value, System.StringComparison.Ordinal)) return;
            _percentage = value;

            OnPropertyChanged(nameof(Percentage));
        }
    }

    /// <summary>
    /// The grid row that Do_DeleteScripBtn removes.
    /// </summary>
    public ScripBasketGridData? SelectedScrip
    {
        get => _selectedScrip;
        set
        {
            if (Equals(_selectedScrip, value)) return;

            _selectedScrip = value;
            OnPropertyChanged(nameof(SelectedScrip));
        }
    }

    /// <summary>
    /// Rows of the basket being edited. Do_AddScripBtn refuses a token that is already present,
    /// while Upd_ScripsList refills the list from a reply without that check.
    /// </summary>
    public ObservableCollection<ScripBasketGridData> ScripsList
    {
        get => _scripsList;
        set
        {
            if (Equals(_scripsList, value)) return;
            _scripsList = value;
            OnPropertyChanged(nameof(ScripsList));
        }
    }

    /// <summary>
    /// Profiles assigned to the selected basket, replaced as a whole by Upd_AssignedList when the
    /// profile list reply arrives.
    /// </summary>
    public ObservableCollection<string> AssignedCats
    {
        get => _assignedCats;
        set
        {
            if (Equals(_assignedCats, value)) return;
            _assignedCats = value;
            OnPropertyChanged(nameof(AssignedCats));
        }
    }

    /// <summary>
    /// Names the existing basket in Edit, View and Delete. In Add mode, Fill_Req_Basket and
    /// IsValidUserEntry use the typed BasketName instead.
    /// </summary>
    public string? SelectedBasketName
    {
        get => _selectedBasketName;
        set
        {
            if (string.Equals(_selectedBasketName, value, System.StringComparison.Ordinal)) return;
            _selectedBasketName = value;
            OnPropertyChanged(nameof(SelectedBasketName));
        }
    }

    /// <summary>
    /// Replaced with a new collection by Rcv_CatNames_From_Relay, so the setter's notification
    /// rebinds the basket combo.
    /// </summary>
    public ObservableCollection<string>? ScripBasketNames
    {
        get => _scripBasketNames;
        set
        {
            if (Equals(_scripBasketNames, value)) return;
            _scripBasketNames = value;
            OnPropertyChanged(nameof(ScripBasketNames));
        }
    }

    /// <summary>
    /// Main action button; Do_LoadScripBasket sets its caption in BtnText for each mode.
    /// </summary>
    public RelayCommand cmdDefBtn
    {
        get => _cmdDefBtn;
        set
        {
            if (Equals(_cmdDefBtn, value)) return;
            _cmdDefBtn = value;

            OnPropertyChanged(nameof(cmdDefBtn));
        }
    }

    public RelayCommand cmdRefreshBasketInfo
    {
        get => _cmdRefreshBasketInfo;
        set
        {
            if (Equals(_cmdRefreshBasketInfo, value)) return;
            _cmdRefreshBasketInfo = value;
            OnPropertyChanged(nameof(cmdRefreshBasketInfo));
        }
    }

    public RelayCommand cmdClearList
    {
        get => _cmdClearList;
        set
        {
            if (Equals(_cmdClearList, value)) return;
            _cmdClearList = value;
            OnPropertyChanged(nameof(cmdClearList));
        }
    }

    public RelayCommand cmdApplyMargin
    {
        get => _cmdApplyMargin;
        set
        {
            if (Equals(_cmdApplyMargin, value)) return;
            _cmdApplyMargin = value;
            OnPropertyChanged(nameof(cmdApplyMargin));
        }
    }

    public RelayCommand cmdDeleteScrip
    {
        get => _cmdDeleteScrip;
        set
        {
            if (Equals(_cmdDeleteScrip, value)) return;
            _cmdDeleteScrip = value;
            OnPropertyChanged(nameof(cmdDeleteScrip));
        }
    }

    /// <summary>
    /// In Add mode the text box for a new basket name is shown; in the other modes, the combo of
    /// existing baskets (ShowScripBasketCtrl) is shown instead.
    /// </summary>
    public Visibility ShowScripBasketText
    {
        get => _visibilityTextBasket;
        set
        {
            if (_visibilityTextBasket == value) return;
            _visibilityTextBasket = value;
            OnPropertyChanged(nameof(ShowScripBasketText));
        }
    }

    public Visibility ShowScripBasketCtrl
    {
        get => _visibilityCtrlBasket;
        set
        {
            if (_visibilityCtrlBasket == value) return;
            _visibilityCtrlBasket = value;
            OnPropertyChanged(nameof(ShowScripBasketCtrl));
        }
    }

    public Visibility ShowDefButton
    {
        get => _visibilityDefBtn;
        set
        {
            if (_visibilityDefBtn == value) return;
            _visibilityDefBtn = value;
            OnPropertyChanged(nameof(ShowDefButton));
        }
    }

    /// <summary>
    /// Each of the four role buttons is Visible or Collapsed according to SetMarginBtnVisibility.
    /// </summary>
    public Visibility ShowAddBasket
    {
        get => _visibilityBtnAdd;
        set
        {
            if (_visibilityBtnAdd == value) return;
            _visibilityBtnAdd = value;
            OnPropertyChanged(nameof(ShowAddBasket));
        }
    }

    public Visibility ShowModBasket
    {
        get => _visibilityBtnMod;
        set
        {
            if (_visibilityBtnMod == value) return;
            _visibilityBtnMod = value;
            OnPropertyChanged(nameof(ShowModBasket));
        }
    }

    public Visibility ShowViewBasket
    {
        get => _visibilityBtnView;
        set
        {
            if (_visibilityBtnView == value) return;
            _visibilityBtnView = value;
            OnPropertyChanged(nameof(ShowViewBasket));
        }
    }

    public Visibility ShowDeleteBasket
    {
        get => _visibilityBtnDelete;
        set
        {
            if (_visibilityBtnDelete == value) return;
            _visibilityBtnDelete = value;
            OnPropertyChanged(nameof(ShowDeleteBasket));
        }
    }

    /// <summary>
    /// True only in Add and Edit; View and Delete set it false.
    /// </summary>
    public bool AllowMod
    {
        get => _allowModCheck;
        set
        {
            if (_allowModCheck == value) return;
            _allowModCheck = value;
            OnPropertyChanged(nameof(AllowMod));
        }
    }

    /// <summary>
    /// Margin entry is enabled only for margin baskets in Add or Edit mode.
    /// </summary>
    public bool EnableMargin
    {
        get => _enaMargin;
        set
        {
            if (_enaMargin == value) return;
            _enaMargin = value;
            OnPropertyChanged(nameof(EnableMargin));
        }
    }

    public bool ShowMarginCol
    {
        get => _showMargin;
        set
        {
            if (_showMargin == value) return;
            _showMargin = value;
            OnPropertyChanged(nameof(ShowMarginCol));
        }
    }

    public bool IsDefBtnEnabled
    {
        get => _IsDefBtnEnabled;
        set
        {
            if (_IsDefBtnEnabled == value) return;
            _IsDefBtnEnabled = value;
            OnPropertyChanged(nameof(IsDefBtnEnabled));
        }
    }

    public bool IsResetBtnEnabled
    {
        get => _IsResBtnEnabled;
        set
        {
            if (_IsResBtnEnabled == value) return;
            _IsResBtnEnabled = value;
            OnPropertyChanged(nameof(IsResetBtnEnabled));
        }
    }

    /// <summary>
    /// For each of the four modes, Do_LoadScripBasket sets exactly one of these four check states
    /// to true.
    /// </summary>
    public bool ChkStateAdd
    {
        get => _chkStateAdd;
        set
        {
            if (_chkStateAdd == value) return;
            _chkStateAdd = value;
            OnPropertyChanged(nameof(ChkStateAdd));
        }
    }

    public bool ChkStateMod
    {
        get => _chkStateMod;
        set
        {
            if (_chkStateMod == value) return;
            _chkStateMod = value;
            OnPropertyChanged(nameof(ChkStateMod));
        }
    }

    public bool ChkStateView
    {
        get => _chkStateView;
        set
        {
            if (_chkStateView == value) return;
            _chkStateView = value;
            OnPropertyChanged(nameof(ChkStateView));
        }
    }

    public bool ChkStateDelete
    {
        get => _chkStateDelete;
        set
        {
            if (_chkStateDelete == value) return;
            _chkStateDelete = value;
            OnPropertyChanged(nameof(ChkStateDelete));
        }
    }
    #endregion

    #region Private Functions
    /// <summary>
    /// Turns the candidates picked in the search box into basket rows. For margin baskets, the
    /// percentage is checked first. Each failure schedules its message through
    /// RunOnStaThreadWhenReady with 150 and clears the search box. Every row added in one call gets
    /// the same margin: Percentage "12.5" and two new scrips give two rows at 12.5.
    /// </summary>
    void Do_AddScripBtn()
    {
        List<object>? instrSelected;
        if (_basketType == ScripBaskType.MarginBaskType)
        {
            // Empty text is rejected before it is parsed.
            if (string.IsNullOrEmpty(Percentage))
            {
                RunOnStaThreadWhenReady(150, showErrMargin);
                _host!.ScripsearchTextBox.ResetWatchScrip();
                return;
            }

            var dd = MilaBex.UFT_Convertor.GetDoubleValue(Percentage);
            // The bounds are inclusive: 1000 and 0 pass, 1000.5 and -1 do not.
            if (dd > 1000)
            {
                RunOnStaThreadWhenReady(150, marginCantbeGreater1000);
                _host!.ScripsearchTextBox.ResetWatchScrip();
                return;
            }
            if (dd < 0)
            {
                RunOnStaThreadWhenReady(150, marginCantbeLess0);
                _host!.ScripsearchTextBox.ResetWatchScrip();
                return;
            }
        }

        // With no candidates there is nothing to add, and the box is simply cleared.
        instrSelected = _host!.ScripsearchTextBox.GetSearchCandidates();
        if (instrSelected == null || instrSelected.Count <= 0)
        {
            _host!.ScripsearchTextBox.ResetWatchScrip();
            return;
        }

        // Restricted and allowed baskets carry no margin, so their rows keep 0.
        float assignMarginPerc = 0;
        if (_basketType == ScripBaskType.MarginBaskType)
        {
            assignMarginPerc = (float)MilaBex.UFT_Convertor.GetDoubleValue(Percentage);
        }

        // Each candidate is cast to MarketWatchItem; an element of another type would throw
        // InvalidCastException.
        foreach (MarketWatchItem oItem in instrSelected)
        {
            // Duplicates are matched by token against the rows present at that moment. If one
            // batch holds the same token twice, the first is added and the second gets the
            // warning.
            if (ScripsList.Where(scrip => scrip.MarketToken == oItem.Token).Count() > 0)
            {
                ShowMessageBox(_host!, "Alert", "Instrument Already Exist in Basket", IconType.Warning);
                continue;
            }

            ScripsList.Add(new ScripBasketGridData
            {
                MarketToken = oItem.Token,
                TrdSym = oItem.Trading_Symbol,
                Margin = assignMarginPerc
            });
        }
        // Cleared only after the whole batch, so the next pick starts from an empty box.
        _host!.ScripsearchTextBox.ResetWatchScrip();
    }

    /// <summary>
    /// Returns the form to a blank state without changing the basket kind or mode. Selecting the
    /// first exchange reruns the SelectedExchange cascade only if a different exchange was
    /// selected; if the first one is already chosen, the product and instrument lists are left as
    /// they are.
    /// </summary>
    public void Do_ClearScripBasketInfo()
    {
        ScripsList.Clear();
        ScripBasketNames.Clear();
        AssignedCats.Clear();
        _host!.ScripsearchTextBox.ResetWatchScrip();

        BasketName = string.Empty;
        Percentage = "";
        if (ExchList.Count > 0)
            SelectedExchange = ExchList[0];

        // The product is cleared both in the view model and on the combo, so the binding and the
        // control agree.
        SelectedProduct = null;

        _host!.CmbProduct.SelectedIndex = -1;
        _host!.CmbSeachInstr.SelectedIndex = -1;
    }


    /// <summary>
    /// Asks the relay for the basket names of the current kind for the chosen exchange and product.
    /// In Add mode a new name is typed, so nothing is fetched, and without both an exchange and a
    /// product no request is made.
    /// </summary>
    public void Do_ScripBasketInfo()
    {
        if (_uftDataForm == UFTDataForm.UFTAdd) return;

        if (string.IsNullOrEmpty(SelectedExchange) || string.IsNullOrEmpty(SelectedProduct)) return;

        // The product text is converted with the Edit form whatever the current mode is, as
        // Fill_Req_Basket and Do_MarginBasketInfoUpdate also do.
        ScripBasket req_ScripBask = new()
        {
            ExchSeg = SelectedExchange,
            Product = ExchProd_Data.ConvertProduct(SelectedProduct, NorenConstants.UFTDataForm.UFTEdit),
        };

        // The lists are cleared before the request goes out. The results arrive later through the
        // basket list reply (Rcv_BasketList_From_Relay), so stale rows must not stay visible while the request is pending.
        ScripBasketNames.Clear();
        ScripsList.Clear();
        AssignedCats.Clear();

        // All three kinds reply to the same callback. If _basketType matches none of them, the
        // lists are cleared and no request is sent.
        switch (_basketType)
        {
            case ScripBaskType.MarginBaskType:
                ReqBroker.SendGetMarginBasketList(Rcv_BasketList_From_Relay, req_ScripBask, "Grid");
                break;
            case ScripBaskType.RestrictedBaskType:
                ReqBroker.SendGetRestrictedBasketList(Rcv_BasketList_From_Relay, req_ScripBask, "Grid");
                break;
            case ScripBaskType.AllowedBaskType:
                ReqBroker.SendGetAllowedBasketList(Rcv_BasketList_From_Relay, req_ScripBask, "Grid");
                break;
        }
    }

    /// <summary>
    /// Loads the selected basket of whichever kind is current, not only margin baskets. Two
    /// requests go out: one for the basket's tokens and margins, one for the profiles assigned to
    /// it. Their replies arrive separately and in no fixed order, each filling only its own
    /// collection. Without a selected basket name, or in Add mode, nothing happens.
    /// </summary>
    public void Do_MarginBasketInfoUpdate()
    {
        if (_uftDataForm == UFTDataForm.UFTAdd) return;

        if (string.IsNullOrEmpty(SelectedBasketName))
        {
            return;
        }

        ScripBasket req_ScripBask = new()
        {
            ExchSeg = SelectedExchange,
            Product = ExchProd_Data.ConvertProduct(SelectedProduct, NorenConstants.UFTDataForm.UFTEdit),
            BasketName = SelectedBasketName,
        };

        // Cleared before sending, so rows and profiles from the previous basket are gone while the
        // replies are pending.
        ScripsList.Clear();
        AssignedCats.Clear();

        switch (_basketType)
        {
            case ScripBaskType.MarginBaskType:
                ReqBroker.SendReq_Get_MarginBasketInfo(Snd_MarginBasketForModify_From_Relay, req_ScripBask);
                ReqBroker.SendReq_GetProfileList_For_MarginBasket(Rcv_AssigedMargBasketProfileToBasket_From_Relay, req_ScripBask);
                break;

            case ScripBaskType.RestrictedBaskType:
                ReqBroker.SendReq_Get_RestrictedBasketInfo(Snd_RestrictedBasketForModify_From_Relay, req_ScripBask);
                ReqBroker.SendReq_GetProfileList_For_RestrictedBasket(Rcv_AssigedResBasketProfileToBasket_From_Relay, req_ScripBask);
                break;

            case ScripBaskType.AllowedBaskType:
                ReqBroker.SendReq_Get_AllowedBasketInfo(Snd_AllowedBasketForModify_From_Relay, req_ScripBask);
                ReqBroker.SendReq_GetProfileList_For_AllowedBasket(Rcv_AssigedAlwBasketProfileToBasket_From_Relay, req_ScripBask);
                break;
        }
    }

    /// <summary>
    /// Removes the highlighted row. View and Delete modes refuse it with a warning; any other mode
    /// edits the list locally, and nothing is sent until the main button is pressed.
    /// </summary>
    public void Do_DeleteScripBtn()
    {
        if (ScripsList.Count == 0 || SelectedScrip == null) return;

        if (_uftDataForm == UFTDataForm.UFTView || _uftDataForm == UFTDataForm.UFTDelete)
        {
            ShowMessageBox(_host!, "WorkFlow", "This action is not supported from here", IconType.Warning);
            return;
        }
        ScripsList.Remove(SelectedScrip);
    }

    /// <summary>
    /// Empties the rows under the same mode rule as Do_DeleteScripBtn; with no rows it does nothing
    /// and shows no message.
    /// </summary>
    private void Do_ClearScripList()
    {
        if (ScripsList.Count == 0) return;

        if (_uftDataForm == UFTDataForm.UFTView || _uftDataForm == UFTDataForm.UFTDelete)
        {
            ShowMessageBox(_host!, "WorkFlow", "This action is not supported from here", IconType.Warning);
            return;
        }
        ScripsList.Clear();
    }
    /// <summary>
    /// Overwrites the margin of every row with the current Percentage: "15" turns rows at 10 and 20
    /// into 15 and 15. This method checks no range; IsValidUserEntry later checks only the
    /// Percentage text.
    /// </summary>
    private void Do_ApplyMargin()
    {
        if (_basketType != ScripBaskType.MarginBaskType) return;

        float fPerc = (float)MilaBex.UFT_Convertor.GetDoubleValue(Percentage);
        for (int i = 0; i < ScripsList.Count; ++i)
        {
            ScripBasketGridData? data = ScripsList[i];
            if (data != null)
                data.Margin = fPerc;
        }
    }
    #endregion

    #region Public Functions : To be used from ViewWindow.cs
    /// <summary>
    /// Entry point from the window that opens the form for a basket kind and mode. Kind and mode
    /// are stored first, because SetMarginBtnVisibility reads _basketType and the later steps
    /// branch on both.
    /// </summary>
    public void Do_LoadScripBasket(ScripBaskType basktype, UFTDataForm uftDataForm)
    {
        _basketType = basktype;
        _uftDataForm = uftDataForm;

        Do_ClearScripBasketInfo();
        SetMarginBtnVisibility();

        switch (basktype)
        {
            case ScripBaskType.MarginBaskType:
                // Each kind sets Percentage, the margin column and margin entry; the inner switch
                // only picks the title, and for margin baskets also whether the margin can be
                // edited.
                Percentage = "";
                ShowMarginCol = true;
                switch (uftDataForm)
                {
                    case UFTDataForm.UFTAdd:
                        WinTittle = "Add New Margin Basket";
                        EnableMargin = true;
                        break;
                    case UFTDataForm.UFTView:
                        WinTittle = "View Margin Basket";
                        EnableMargin = false;
                        break;
                    case UFTDataForm.UFTEdit:
                        WinTittle = "Modify Margin Basket";
                        EnableMargin = true;
                        break;
                    case UFTDataForm.UFTDelete:
                        WinTittle = "Delete Margin Basket";
                        EnableMargin = false;
                        break;
                }
                break;
            case ScripBaskType.RestrictedBaskType:
                Percentage = "";
                ShowMarginCol = false;
                EnableMargin = false;
                switch (uftDataForm)
                {
                    case UFTDataForm.UFTAdd:
                        WinTittle = "Add New Restricted Basket";
                        break;
                    case UFTDataForm.UFTView:
                        WinTittle = "View Restricted Basket";
                        break;
                    case UFTDataForm.UFTEdit:
                        WinTittle = "Modify Restricted Basket";
                        break;
                    case UFTDataForm.UFTDelete:
                        WinTittle = "Delete Restricted Basket";
                        break;
                }
                break;
            case ScripBaskType.AllowedBaskType:
                Percentage = "";
                ShowMarginCol = false;
                EnableMargin = false;
                switch (uftDataForm)
                {
                    case UFTDataForm.UFTAdd:
                        WinTittle = "Add New Allow Trading Basket";
                        break;
                    case UFTDataForm.UFTView:
                        WinTittle = "View Allow Trading Basket";
                        break;
                    case UFTDataForm.UFTEdit:
                        WinTittle = "Modify Allow Trading Basket";
                        break;
                    case UFTDataForm.UFTDelete:
                        WinTittle = "Delete Allow Trading Basket";
                        break;
                }
                break;
        }

        // Mode-dependent controls. View mode leaves BtnText unchanged and hides the main button,
        // which is also disabled there.
        if (uftDataForm == UFTDataForm.UFTAdd)
        {
            BtnText = "Add Scrip";
            ShowScripBasketText = Visibility.Visible;
            ShowScripBasketCtrl = Visibility.Collapsed;
            ShowDefButton = Visibility.Visible;

            ChkStateAdd = true;
            ChkStateMod = false;
            ChkStateView = false;
            ChkStateDelete = false;

            AllowMod = true;
            IsDefBtnEnabled = true;
            IsResetBtnEnabled = false;
        }
        else if (uftDataForm == UFTDataForm.UFTEdit)
        {
            BtnText = "Modify";
            ShowScripBasketText = Visibility.Collapsed;
            ShowScripBasketCtrl = Visibility.Visible;
            ShowDefButton = Visibility.Visible;

            ChkStateAdd = false;
            ChkStateMod = true;
            ChkStateView = false;
            ChkStateDelete = false;

            AllowMod = true;
            IsDefBtnEnabled = true;
            IsResetBtnEnabled = true;
        }
        else if (uftDataForm == UFTDataForm.UFTDelete)
        {
            BtnText = "Delete";
            ShowScripBasketText = Visibility.Collapsed;
            ShowScripBasketCtrl = Visibility.Visible;
            ShowDefButton = Visibility.Visible;

            ChkStateAdd = false;
            ChkStateMod = false;
            ChkStateView = false;
            ChkStateDelete = true;

            AllowMod = false;
            IsDefBtnEnabled = true;
            IsResetBtnEnabled = true;
        }
        else if (uftDataForm == UFTDataForm.UFTView)
        {
            ShowScripBasketText = Visibility.Collapsed;
            ShowScripBasketCtrl = Visibility.Visible;
            ShowDefButton = Visibility.Hidden;

            ChkStateAdd = false;
            ChkStateMod = false;
            ChkStateView = true;
            ChkStateDelete = false;

            AllowMod = false;
            IsDefBtnEnabled = false;
            IsResetBtnEnabled = true;
        }
    }

    /// <summary>
    /// Shows or collapses the add, modify, view and delete buttons from role flags for the current
    /// kind; despite its name, it covers restricted and allowed baskets too.
    /// </summary>
    void SetMarginBtnVisibility()
    {
        switch (_basketType)
        {
            case ScripBaskType.MarginBaskType:
                ShowAddBasket = UFT_Helper.IsRoleEnabled(Btn_Ena.btnENA_Mrgn_NEW_BASKET) ?
                                Visibility.Visible : Visibility.Collapsed;
                ShowModBasket = UFT_Helper.IsRoleEnabled(Btn_Ena.btnENA_Mrgn_MOD_BASKET) ?
                                Visibility.Visible : Visibility.Collapsed;
                ShowViewBasket = UFT_Helper.IsRoleEnabled(Btn_Ena.btnENA_Mrgn_VIEW_BASKET) ?
                                Visibility.Visible : Visibility.Collapsed;
                ShowDeleteBasket = UFT_Helper.IsRoleEnabled(Btn_Ena.btnENA_Mrgn_DEL_BASKET) ?
                                Visibility.Visible : Visibility.Collapsed;
                break;
            case ScripBaskType.RestrictedBaskType:
                ShowAddBasket = UFT_Helper.IsRoleEnabled(Btn_Ena.btnENA_ResTrd_NEW_BASKET) ?
                                Visibility.Visible : Visibility.Collapsed;
                ShowModBasket = UFT_Helper.IsRoleEnabled(Btn_Ena.btnENA_ResTrd_MOD_BASKET) ?
                                Visibility.Visible : Visibility.Collapsed;
                ShowViewBasket = UFT_Helper.IsRoleEnabled(Btn_Ena.btnENA_ResTrd_VIEW_BASKET) ?
                                Visibility.Visible : Visibility.Collapsed;
                ShowDeleteBasket = UFT_Helper.IsRoleEnabled(Btn_Ena.btnENA_ResTrd_DEL_BASKET) ?
                                Visibility.Visible : Visibility.Collapsed;
                break;
            case ScripBaskType.AllowedBaskType:
                ShowAddBasket = UFT_Helper.IsRoleEnabled(Btn_Ena.btnENA_AlwTrd_NEW_BASKET) ?
                                Visibility.Visible : Visibility.Collapsed;
                ShowModBasket = UFT_Helper.IsRoleEnabled(Btn_Ena.btnENA_AlwTrd_MOD_BASKET) ?
                                Visibility.Visible : Visibility.Collapsed;
                ShowViewBasket = UFT_Helper.IsRoleEnabled(Btn_Ena.btnENA_AlwTrd_VIEW_BASKET) ?
                                Visibility.Visible : Visibility.Collapsed;
                ShowDeleteBasket = UFT_Helper.IsRoleEnabled(Btn_Ena.btnENA_AlwTrd_DEL_BASKET) ?
                                Visibility.Visible : Visibility.Collapsed;
                break;
        }
    }

    /// <summary>
    /// Handler for the main button. After IsValidUserEntry passes, it builds the request with
    /// Fill_Req_Basket and sends it with the verb "Add", "Modify" or "Delete" through the ReqBroker
    /// call that matches the basket kind. The success message and form reset follow the send at
    /// once, without waiting for any reply.
    /// </summary>
    void Do_xAdd_DefBtn()
    {
        if (!IsValidUserEntry()) return;

        ScripBasket? req_ScripBask = null;

        switch (_basketType)
        {
            case ScripBaskType.MarginBaskType:

                req_ScripBask = Fill_Req_Basket();

                if (_uftDataForm == UFTDataForm.UFTAdd)
                {
                    ReqBroker.SendReqTo_AMD_MarginBasket(req_ScripBask, "Add");
                    ShowMessageBox(_host!, "Alert", "A new Basket " + req_ScripBask.BasketName, IconType.Success);
                    Do_ClearScripBasketInfo();
                }
                else if (_uftDataForm == UFTDataForm.UFTEdit)
                {
                    ReqBroker.SendReqTo_AMD_MarginBasket(req_ScripBask, "Modify");
                    ShowMessageBox(_host!, "Alert", "A Basket has been modified " + req_ScripBask.BasketName, IconType.Success);
                    Do_ClearScripBasketInfo();
                }
                else if (_uftDataForm == UFTDataForm.UFTDelete)
                {
                    ReqBroker.SendReqTo_AMD_MarginBasket(req_ScripBask, "Delete");
                    ShowMessageBox(_host!, "Alert", "A Basket as been deleted" + req_ScripBask.BasketName, IconType.Success);
                    Do_ClearScripBasketInfo();
                }
                break;

            case ScripBaskType.RestrictedBaskType:
                req_ScripBask = Fill_Req_Basket();

                if (_uftDataForm == UFTDataForm.UFTAdd)
                {
                    ReqBroker.SendReqTo_AMD_RestrictedBasket(req_ScripBask, "Add");
                    ShowMessageBox(_host!, "Alert", "A new Basket " + req_ScripBask.BasketName, IconType.Success);
                    Do_ClearScripBasketInfo();
                }
                else if (_uftDataForm == UFTDataForm.UFTEdit)
                {
                    ReqBroker.SendReqTo_AMD_RestrictedBasket(req_ScripBask, "Modify");
                }
                else if (_uftDataForm == UFTDataForm.UFTDelete)
                {
                    ReqBroker.SendReqTo_AMD_RestrictedBasket(req_ScripBask, "Delete");
                }
                break;

            case ScripBaskType.AllowedBaskType:
                req_ScripBask = Fill_Req_Basket();

                if (_uftDataForm == UFTDataForm.UFTAdd)
                {
                    ReqBroker.SendReqTo_AMD_AllowedBasket(req_ScripBask, "Add");
                }
                else if (_uftDataForm == UFTDataForm.UFTEdit)
                {
                    ReqBroker.SendReqTo_AMD_AllowedBasket(req_ScripBask, "Modify");
                }
                else if (_uftDataForm == UFTDataForm.UFTDelete)
                {
                    ReqBroker.SendReqTo_AMD_AllowedBasket(req_ScripBask, "Delete");
                }
                break;
        }

        // req_ScripBask stays null only when _basketType matches none of the three kinds; then no
        // message is shown and the form is kept.
        if (req_ScripBask != null)
        {
            if (_uftDataForm == UFTDataForm.UFTAdd)
            {
                ShowMessageBox(_host!, "Alert", "A new Basket " + req_ScripBask.BasketName, IconType.Success);
                Do_ClearScripBasketInfo();
            }
            else if (_uftDataForm == UFTDataForm.UFTEdit)
            {
                ShowMessageBox(_host!, "Alert", "A Basket has been modified " + req_ScripBask.BasketName, IconType.Success);
                Do_ClearScripBasketInfo();
            }
            else if (_uftDataForm == UFTDataForm.UFTDelete)
            {
                ShowMessageBox(_host!, "Alert", "A Basket as been deleted" + req_ScripBask.BasketName, IconType.Success);
                Do_ClearScripBasketInfo();
            }
        }

    }

    /// <summary>
    /// Builds the ScripBasket request from the form. The name comes from BasketName in Add mode and
    /// from SelectedBasketName otherwise. Tokens, and for margin baskets the margins, are filled
    /// only in Add and Edit, so a Delete request carries only exchange, product and name.
    /// </summary>
    ScripBasket Fill_Req_Basket()
    {
        ScripBasket? req_ScripBask = new()
        {
            ExchSeg = SelectedExchange,
            Product = ExchProd_Data.ConvertProduct(SelectedProduct, NorenConstants.UFTDataForm.UFTEdit),
        };

        if (_uftDataForm == UFTDataForm.UFTAdd)
            req_ScripBask.BasketName = BasketName;
        else
            req_ScripBask.BasketName = SelectedBasketName;

        if (_uftDataForm == UFTDataForm.UFTAdd || _uftDataForm == UFTDataForm.UFTEdit)
        {
            // MarginPercs is sized to the row count and filled by index, so it stays parallel to
            // Tokens: rows [A at 10, B at 20] give Tokens [A, B] and MarginPercs [10, 20].
            if (_basketType == ScripBaskType.MarginBaskType)
                req_ScripBask.MarginPercs = new double[ScripsList.Count];

            for (int idx = 0; idx < ScripsList.Count; idx++)
            {
                ScripBasketGridData Data = ScripsList[idx];
                req_ScripBask.Tokens.Add(Data.MarketToken);

                if (_basketType == ScripBaskType.MarginBaskType)
                    req_ScripBask.MarginPercs[idx] = Data.Margin;
            }
        }

        return req_ScripBask;
    }

    /// <summary>
    /// Clears the rows and profiles, then reloads the selected basket through
    /// Do_MarginBasketInfoUpdate. In Add mode, or with no basket selected, only the clearing takes
    /// place.
    /// </summary>
    void Do_Delete_Scrips()
    {
        ScripsList.Clear();
        AssignedCats.Clear();
        Do_MarginBasketInfoUpdate();
    }

    /// <summary>
    /// Checks the form in a fixed order; the first failure focuses the control concerned, shows a
    /// warning and returns false. View mode, and any mode other than Add, Edit or Delete, is never
    /// valid. In Add and Edit, margin baskets need Percentage within 0 to 1000, and every kind
    /// needs at least one row. Only the Percentage text is range-checked, not the margins already
    /// on the rows.
    /// </summary>
    public bool IsValidUserEntry()
    {
        if (_uftDataForm == UFTDataForm.UFTAdd || _uftDataForm == UFTDataForm.UFTEdit || _uftDataForm == UFTDataForm.UFTDelete)
        {
            // A failed search-box selection returns false with no message. Once it passes, the box
            // is cleared before the remaining checks run.
            if (!_host!.ScripsearchTextBox.HasValidSelection()) return false;
            _host!.ScripsearchTextBox.ResetWatchScrip();

            if (string.IsNullOrEmpty(this.SelectedExchange))
            {
                _host!.CmbExchange.Focus();
                ShowMessageBox(_host!, "Alert", "Please provide valid Exchange name", IconType.Warning);
                return false;
            }

            if (string.IsNullOrEmpty(this.SelectedProduct))
            {
                _host!.CmbProduct.Focus();
                ShowMessageBox(_host!, "Alert", "Please provide valid Product name", IconType.Warning);
                return false;
            }

            if (_uftDataForm == UFTDataForm.UFTAdd)
            {
                if (string.IsNullOrEmpty(this.BasketName))
                {
                    _host!.txtBoxAddNewBasketName.Focus();
                    ShowMessageBox(_host!, "Alert", "Please provide valid Basket name", IconType.Warning);
                    return false;
                }
            }
            else
            {
                if (string.IsNullOrEmpty(this.SelectedBasketName))
                {
                    _host!.CmbBasket.Focus();
                    ShowMessageBox(_host!, "Alert", "Please provide valid Basket name", IconType.Warning);
                    return false;
                }
            }

            if (_uftDataForm == UFTDataForm.UFTAdd || _uftDataForm == UFTDataForm.UFTEdit)
            {
                if (_basketType == ScripBaskType.MarginBaskType)
                {
                    if (string.IsNullOrEmpty(this.Percentage))
                    {
                        _host!.txtBoxMrgnPerc.Focus();
                        ShowMessageBox(_host!, "Alert", "Please provide valid Margin percentage", IconType.Warning);
                        return false;
                    }

                    var dd = MilaBex.UFT_Convertor.GetDoubleValue(this.Percentage);
                    if (dd > 1000)
                    {
                        _host!.txtBoxMrgnPerc.Focus();
                        ShowMessageBox(_host!, "Alert", "Please provide valid(<=1000) Margin percentage", IconType.Warning);
                        return false;
                    }
                    if (dd < 0)
                    {
                        _host!.txtBoxMrgnPerc.Focus();
                        ShowMessageBox(_host!, "Alert", "Please provide valid(0 & 1000) Margin percentage", IconType.Warning);
                        return false;
                    }
                }

                if (ScripsList.Count == 0)
                {
                    _host!.ScripsearchTextBox.Focus();
                    ShowMessageBox(_host!, "Alert", "Please select valid Instruments from search ctrl", IconType.Warning);
                    return false;
                }
            }
            return true;
        }
        return false;
    }
    #endregion

    #region Functions reciving from NorenStore
    /// <summary>
    /// Wraps the received names in a new collection, which the setter announces to the basket
    /// combo.
    /// </summary>
    public void Rcv_CatNames_From_Relay(List<string> _names)
    {
        ScripBasketNames = new ObservableCollection<string>(_names);
    }

    /// <summary>
    /// Rebuilds the rows from a basket reply. Each token is looked up in ScripsStore under the
    /// current SelectedExchange; an unknown token is logged and skipped. Because idx still
    /// advances, margins stay aligned with their tokens: Tokens [t1, t2, t3] with margins [5, 6, 7]
    /// and t2 unknown give rows t1 at 5 and t3 at 7.
    /// </summary>
    public void Upd_ScripsList(ScripBasket? _baskInfo)
    {
        if (_baskInfo == null) return;
        if (_baskInfo.Tokens == null) return;
        // In Add mode the rows belong to the new basket being typed, so replies do not replace
        // them.
        if (_uftDataForm == UFTDataForm.UFTAdd) return;

        ScripsList.Clear();

        for (int idx = 0; idx < _baskInfo.Tokens.Count; idx++)
        {
            string? token = _baskInfo.Tokens[idx];

            MarketWatchItem? oMarketWatchItem = ScripsStore.GetByToken(SelectedExchange, token);
            if (oMarketWatchItem == null)
            {
                ShowLogMessage(NorenStores.NOREN_NSE_CM_PREFIX + SelectedExchange + " scrip not found: " + token, string.Empty, LogMsgType.LogMsg);
                continue;
            }

            var scrip = new ScripBasketGridData();
            scrip.MarketToken = oMarketWatchItem.Token;
            scrip.TrdSym = oMarketWatchItem.Trading_Symbol;
            // A margin array shorter than the token list leaves the later rows at margin 0 instead
            // of reading past its end.
            if (_basketType == ScripBaskType.MarginBaskType && _baskInfo.MarginPercs != null && _baskInfo.MarginPercs.Length - 1 >= idx)
                scrip.Margin = _baskInfo.MarginPercs[idx];

            ScripsList.Add(scrip);
        }

        // The margin box shows the first margin of the reply: margins [5, 6] give Percentage "5",
        // and no margins give an empty box.
        if (_basketType == ScripBaskType.MarginBaskType)
        {
            if (_baskInfo.MarginPercs != null && _baskInfo.MarginPercs.Length > 0)
            {
                Percentage = _baskInfo.MarginPercs[0].ToString();
            }
            else
            {
                Percentage = "";
            }
        }
    }

    public void Upd_AssignedList(List<string> catNames)
    {
        AssignedCats = new ObservableCollection<string>(catNames);
    }

    /// <summary>
    /// Clears the product choice, basket names, rows, profiles and margin text while keeping the
    /// exchange. It needs the host for the product combo.
    /// </summary>
    public void Do_AfterSelf()
    {
        _host!.CmbProduct.SelectedIndex = -1;
        SelectedProduct = string.Empty;
        ScripBasketNames.Clear();
        ScripsList.Clear();
        AssignedCats.Clear();
        Percentage = "";
    }

    /// <summary>
    /// Reply to the basket list requests (margin, restricted and allowed): the basket names, shown
    /// through Rcv_CatNames_From_Relay on the UI thread.
    /// </summary>
    public void Rcv_BasketList_From_Relay(IExtensible sender, bool isError, byte[]? header, byte[]? body)
    {
        // Error replies and replies that are not KeyFields are dropped. Dispatcher.Invoke runs the
        // update on the UI thread, where WPF requires bound collections to change, and blocks the
        // calling thread until that update is done.
        if (isError || sender is not KeyFields names) return;

        Application.Current.Dispatcher.Invoke(() =>
            NorenStores.scripBasketViewModel.Rcv_CatNames_From_Relay(names.Keys.ToList()));
    }

    /// <summary>
    /// Notes a basket reply in the message log.
    /// </summary>
    private static void ddMsg(string message)
    {
        ShowLogMessage(message, string.Empty, LogMsgType.LogMsg);
    }

    /// <summary>
    /// Reply carrying a basket's contents, used for margin baskets. The reply is cast to
    /// ScripBasket, and error replies end inside the UI-thread block, before any update.
    /// </summary>
    public void Snd_MarginBasketForModify_From_Relay(IExtensible sender, bool isError, byte[]? header, byte[]? body)
    {
        Application.Current.Dispatcher.Invoke(() =>
        {
            var resp1 = sender as ScripBasket;

            if (isError) return;

            // The update goes through the shared NorenStores.scripBasketViewModel instance rather than
            // this, so the reply reaches whichever view model the store holds.
            NorenStores.scripBasketViewModel.Upd_ScripsList(resp1);
            ddMsg("Received\n" + resp1.BasketName);
        });
    }

    /// <summary>
    /// Same handling as the margin reply, used for restricted baskets.
    /// </summary>
    public void Snd_RestrictedBasketForModify_From_Relay(IExtensible sender, bool isError, byte[]? header, byte[]? body)
    {
        Application.Current.Dispatcher.Invoke(() =>
        {
            var resp1 = sender as ScripBasket;

            if (isError) return;

            NorenStores.scripBasketViewModel.Upd_ScripsList(resp1);
            ddMsg("Received\n" + resp1.BasketName);
        });
    }

    /// <summary>
    /// Same handling as the margin reply, used for allowed baskets.
    /// </summary>
    public void Snd_AllowedBasketForModify_From_Relay(IExtensible sender, bool isError, byte[]? header, byte[]? body)
    {
        Application.Current.Dispatcher.Invoke(() =>
        {
            var resp1 = sender as ScripBasket;

            if (isError) return;

            NorenStores.scripBasketViewModel.Upd_ScripsList(resp1);
            ddMsg("Received\n" + resp1.BasketName);
        });
    }

    /// <summary>
    /// Profile list reply for a margin basket; its keys replace AssignedCats on the UI thread.
    /// </summary>
    public void Rcv_AssigedMargBasketProfileToBasket_From_Relay(IExtensible sender, bool isError, byte[]? header, byte[]? body)
    {
        Application.Current.Dispatcher.Invoke(() =>
        {
            var res = sender as KeyFields;

            if (isError) return;

            NorenStores.scripBasketViewModel.Upd_AssignedList(res.Keys);
            ddMsg("Received Assigned Profile to Basket");
        });
    }

    /// <summary>
    /// Profile list reply for a restricted basket, handled like the margin one.
    /// </summary>
    public void Rcv_AssigedResBasketProfileToBasket_From_Relay(IExtensible sender, bool isError, byte[]? header, byte[]? body)
    {
        Application.Current.Dispatcher.Invoke(() =>
        {
            var res = sender as KeyFields;

            if (isError) return;

            NorenStores.scripBasketViewModel.Upd_AssignedList(res.Keys);
            ddMsg("Received Assigned Profile to Basket");
        });
    }

    /// <summary>
    /// Profile list reply for an allowed basket, handled like the margin one.
    /// </summary>
    public void Rcv_AssigedAlwBasketProfileToBasket_From_Relay(IExtensible sender, bool isError, byte[]? header, byte[]? body)
    {
        Application.Current.Dispatcher.Invoke(() =>
        {
            var res = sender as KeyFields;

            if (isError) return;

            NorenStores.scripBasketViewModel.Upd_AssignedList(res.Keys);
            ddMsg("Received Assigned Profile to Basket");
        });
    }
    #endregion

    /// <summary>
    /// Warnings that Do_AddScripBtn schedules through RunOnStaThreadWhenReady. Their texts are the
    /// same as the ones IsValidUserEntry shows for the same margin checks.
    /// </summary>
    void showErrMargin()
    {
        UFT_Helper.ShowMessageBox(_host!, "Alert", "Please provide valid Margin percentage", MilaBex.NorenConstants.IconType.Warning);
    }
    void marginCantbeGreater1000()
    {
        UFT_Helper.ShowMessageBox(_host!, "Alert", "Please provide valid(<=1000) Margin percentage", MilaBex.NorenConstants.IconType.Warning);
    }
    void marginCantbeLess0()
    {
        UFT_Helper.ShowMessageBox(_host!, "Alert", "Please provide valid(0 & 1000) Margin percentage", MilaBex.NorenConstants.IconType.Warning);
    }
}
