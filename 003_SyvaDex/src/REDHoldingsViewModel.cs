/*
 * Fetches holdings for one account, or for one scrip across accounts, fills HoldingsList from
 * streamed replies, and on each timer tick totals the grid's visible rows into status-bar strings.
 * A search runs SearchHoldings, then RequestHoldings or RequestScripwiseHoldings, then ReqBroker.
 * Each reply comes back through OnHoldingsResponse, which moves to the UI dispatcher, hands rows
 * to NorenStores.NorenUFT_Handler and calls OnHoldingsLoaded on the last one. SelectedExchSeg,
 * bSymSearch and SelectedProduct decide both what a request carries and how the view's scrip
 * search box is set up. SetView must run before members that use holdingsView without a null
 * check, such as ResetForm, ValidateScripInput and LoadClientHoldings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using MilaBex;
using OmsProtos;
using ProtoBuf;

namespace SyvaDex;

public sealed partial class REDHoldingsViewModel : BaseTimerViewModel
{
    #region Global Variables
    /// <summary>
    /// Field names of the grid columns the window filters on; the first is the account id.
    /// </summary>
    public static readonly List<string> Columns = new List<string> { nameof(HoldingsItem.AcctId) };
    /// <summary>
    /// The constructor points this at ScripChangedHandler, so invoking it copies the search box
    /// selection into CurrentToken or CurrentUniqueKey. It is a public field, so any caller can
    /// replace or clear it.
    /// </summary>
    public System.Action ScripChanged;
    private ICommand searchHoldingsCommand;
    private RCommand<object> addHoldingsCommand;
    private RCommand<object> modifyHoldingsCommand;
    private RCommand<object> addT1HoldingsCommand;
    private RCommand<object> addNonPoaHoldingsCommand;
    private RCommand<object> convToT0Command;
    private RCommand<object> convToNrmlCommand;
    private RCommand<object> modifyT1HoldingsCommand;
    private RCommand<object> sellOnNseCommand;
    private RCommand<object> sellOnBseCommand;
    private RCommand<object> sellOnMseCommand;
    private RCommand<object> createSellBasketCommand;
    private ICommand eDisCommand;
    private RelayCommand openMktWatchCommand;
    private RelayCommand copyScripsCommand;
    private RelayCommand toggleSwitchCommand;
    /// <summary>
    /// Null until SetView runs. Some members test it first, while others dereference it directly
    /// and need the view to be set.
    /// </summary>
    private RedHoldings? holdingsView;
    private ObservableCollection<HoldingsItem> holdingsList;
    private HoldingsItem? selectedHoldnItem;
    private ObservableCollection<string> productList;
    /// <summary>
    /// Public backing field. Writing it directly skips the SelectedProduct setter, so MTFChecked is
    /// not updated and no change notification is raised.
    /// </summary>
    public string selectedProduct;
    /// <summary>
    /// CurrentToken and CurrentUniqueKey are filled one at a time, depending on the segment. NSE
    /// fills the unique key and every other segment fills the token, and ValidateScripInput checks
    /// only the one that matches the selected segment.
    /// </summary>
    private string? currentToken;
    private string? currentUniqueKey;
    /// <summary>
    /// Backing field for bSymSearch. It starts true, so the first time NSE is chosen the search box
    /// gets SetUniqueKeySearch(true).
    /// </summary>
    public bool symSearch = true;
    private List<string>? exchangeList;
    private string? selectedExchSeg;
    /// <summary>
    /// Public backing field for IsScripWiseChecked. Writing it directly skips the setter, which
    /// would otherwise pick the first cash exchange as the segment.
    /// </summary>
    public bool scripWiseChecked;
    private ObservableCollection<HoldingsItem> selectedHoldingsItems;
    private bool mtfChecked;
    private string mtfUi = "MTF";
    private string cncUi = "CNC";
    private bool enableEdis;
    /// <summary>
    /// One instance reused by every CopyScrips call. It is given to NorenStores.CopiedItems by
    /// reference, so each later copy clears and refills the collection the store holds.
    /// </summary>
    private ObservableCollection<HoldingsItem> copiedItems = new ObservableCollection<HoldingsItem>();
    private bool enableHoldgBtn = true;
    /// <summary>
    /// The status-bar texts start at "0.00", the same shape as the {0:0.00} format OnTimerTick
    /// writes into them.
    /// </summary>
    private string totalInvText = "0.00";
    private string curValText = "0.00";
    private string pnlText = "0.00";
    private string dayChangeText = "0.00";
    private MilaBex.NorenConstants.EntityType currentEntityType;
    public bool isCli;
    private bool isPro;
    private bool isProId;
    private string? accountId;
    /// <summary>
    /// Starts empty. If LoadProHoldings runs before a pro code is picked, AccountId becomes empty
    /// and ValidateAccountId stops the request.
    /// </summary>
    private string exchPcode = string.Empty;
    #endregion
    
    #region Constructors
    /// <summary>
    /// Builds every command, the product list and the exchange list. A product is offered only if
    /// the user's enabled product types contain the display form of CNC or MTF. CNC is checked
    /// first, so it becomes the default when both are enabled. With neither, SelectedProduct stays
    /// null and ValidateScripInput later rejects scrip-wise requests.
    /// </summary>
    public REDHoldingsViewModel() : base(1000ul, false, null)
    {
        this.HoldingsList = new ObservableCollection<HoldingsItem>();
        this.SelectedHoldingsItems = new ObservableCollection<HoldingsItem>();
        this.cmdSearchHoldings = new RelayCommand(this.SearchHoldingsClicked);
        this.cmdClickAddHoldings = new RCommand<object>("Authorized", this.OnAddHoldings);
        this.cmdClickModifyHoldings = new RCommand<object>("Authorized", this.OnModifyHoldings);
        this.cmdClickAddT1Holdings = new RCommand<object>("Authorized2", this.OnAddT1Holdings);
        this.cmdClkAdNonPOAHoldings = new RCommand<object>("Authorized3", this.OnAddNonPoaHoldings);
        this.cmdClickModifyT1Holdings = new RCommand<object>("Authorized2", this.OnModifyT1Holdings);
        this.cmdClickSellonNSE = new RCommand<object>("Authorized1", this.OnSellOnNse);
        this.cmdClickSellonBSE = new RCommand<object>("Authorized1", this.OnSellOnBse);
        this.cmdClickSellonMSE = new RCommand<object>("Authorized1", this.OnSellOnMse);
        this.cmdClickCreateSellBasket = new RCommand<object>("Authorized4", this.OnCreateSellBasket);
        this.cmdClickeDIS = new RelayCommand(this.EdisClicked);
        this.cmdOpenMktWacth = new RelayCommand(this.OpenMktWatchClicked);
        this.cmdCopyScrips = new RelayCommand(this.CopyScripsClicked);
        this.cmdToggleSwitch = new RelayCommand(this.ToggleSwitchClicked);
        this.ProductList = new ObservableCollection<string>();
        if(NorenStores.userData.EnabledProdTypes.Contains(ExchProd_Data.ConvertProduct("CNC", MilaBex.NorenConstants.UFTDataForm.Display)))
        {
            this.ProductList.Add(ExchProd_Data.ConvertProduct("CNC", MilaBex.NorenConstants.UFTDataForm.Display));
        }

        if(NorenStores.userData.EnabledProdTypes.Contains(ExchProd_Data.ConvertProduct("MTF", MilaBex.NorenConstants.UFTDataForm.Display)))
        {
            this.ProductList.Add(ExchProd_Data.ConvertProduct("MTF", MilaBex.NorenConstants.UFTDataForm.Display));
        }

        // Assigning through the property rather than the field runs the setter, which also sets
        // MTFChecked to match the first product.
        if(this.ProductList.Count > 0)
        {
            this.SelectedProduct = this.ProductList[0];
        }

        this.exchList = new List<string>();
        // The first entry of this list is the segment IsScripWiseChecked selects when scrip-wise
        // mode is switched on.
        this.exchList = NorenStores.userData.GetCashExchanges();
        // Whenever ScripChanged is invoked, the segment-specific scrip key is refreshed from the
        // search box.
        this.ScripChanged = this.ScripChangedHandler;
        // Both conversion commands open the same window and pass a different toT0 flag to
        // OpenConvertWindow.
        this.cmdConvToT0 = new RCommand<object>("Authorized10", this.OnConvToT0);
        this.cmdConvToNrml = new RCommand<object>("Authorized10", this.OnConvToNrml);
    }

    #endregion
    
    #region Public Properties
    /// <summary>
    /// Every property below uses one pattern. If the value is unchanged it returns early:
    /// object.Equals for objects, ordinal comparison for strings, == for value types. Otherwise it
    /// stores the value and raises a change notification, so assigning the same value again raises
    /// nothing.
    /// </summary>
    public ICommand cmdSearchHoldings
    {
        get => this.searchHoldingsCommand;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (object.Equals(this.searchHoldingsCommand, value))
            {
                return;
            }

            this.searchHoldingsCommand = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized5");
        }
    }

    public RCommand<object> cmdClickAddHoldings
    {
        get => this.addHoldingsCommand;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (object.Equals(this.addHoldingsCommand, value))
            {
                return;
            }

            this.addHoldingsCommand = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized1");
        }
    }

    public RCommand<object> cmdClickModifyHoldings
    {
        get => this.modifyHoldingsCommand;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (object.Equals(this.modifyHoldingsCommand, value))
            {
                return;
            }

            this.modifyHoldingsCommand = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized6");
        }
    }

    public RCommand<object> cmdClickAddT1Holdings
    {
        get => this.addT1HoldingsCommand;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (object.Equals(this.addT1HoldingsCommand, value))
            {
                return;
            }

            this.addT1HoldingsCommand = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized7");
        }
    }

    public RCommand<object> cmdClkAdNonPOAHoldings
    {
        get => this.addNonPoaHoldingsCommand;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (object.Equals(this.addNonPoaHoldingsCommand, value))
            {
                return;
            }

            this.addNonPoaHoldingsCommand = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized8");
        }
    }

    public RCommand<object> cmdConvToT0
    {
        get => this.convToT0Command;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (object.Equals(this.convToT0Command, value))
            {
                return;
            }

            this.convToT0Command = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized9");
        }
    }

    public RCommand<object> cmdConvToNrml
    {
        get => this.convToNrmlCommand;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (object.Equals(this.convToNrmlCommand, value))
            {
                return;
            }

            this.convToNrmlCommand = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized10");
        }
    }

    public RCommand<object> cmdClickModifyT1Holdings
    {
        get => this.modifyT1HoldingsCommand;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (object.Equals(this.modifyT1HoldingsCommand, value))
            {
                return;
            }

            this.modifyT1HoldingsCommand = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized11");
        }
    }

    public RCommand<object> cmdClickSellonNSE
    {
        get => this.sellOnNseCommand;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (object.Equals(this.sellOnNseCommand, value))
            {
                return;
            }

            this.sellOnNseCommand = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized12");
        }
    }

    public RCommand<object> cmdClickSellonBSE
    {
        get => this.sellOnBseCommand;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (object.Equals(this.sellOnBseCommand, value))
            {
                return;
            }

            this.sellOnBseCommand = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized13");
        }
    }

    public RCommand<object> cmdClickSellonMSE
    {
        get => this.sellOnMseCommand;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (object.Equals(this.sellOnMseCommand, value))
            {
                return;
            }

            this.sellOnMseCommand = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized14");
        }
    }

    public RCommand<object> cmdClickCreateSellBasket
    {
        get => this.createSellBasketCommand;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (object.Equals(this.createSellBasketCommand, value))
            {
                return;
            }

            this.createSellBasketCommand = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized15");
        }
    }

    public ICommand cmdClickeDIS
    {
        get => this.eDisCommand;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (object.Equals(this.eDisCommand, value))
            {
                return;
            }

            this.eDisCommand = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized16");
        }
    }

    public RelayCommand cmdOpenMktWacth
    {
        get => this.openMktWatchCommand;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (object.Equals(this.openMktWatchCommand, value))
            {
                return;
            }

            this.openMktWatchCommand = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized17");
        }
    }

    public RelayCommand cmdCopyScrips
    {
        get => this.copyScripsCommand;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (object.Equals(this.copyScripsCommand, value))
            {
                return;
            }

            this.copyScripsCommand = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized18");
        }
    }

    public RelayCommand cmdToggleSwitch
    {
        get => this.toggleSwitchCommand;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (object.Equals(this.toggleSwitchCommand, value))
            {
                return;
            }

            this.toggleSwitchCommand = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized19");
        }
    }

    /// <summary>
    /// Only replacing the whole collection raises this notification. ClearHoldings and AddHolding
    /// change the existing instance, and the ObservableCollection's own collection-changed events
    /// report those changes.
    /// </summary>
    public ObservableCollection<HoldingsItem> HoldingsList
    {
        get => this.holdingsList;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (object.Equals(this.holdingsList, value))
            {
                return;
            }

            this.holdingsList = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized20");
        }
    }

    /// <summary>
    /// The single focused row used by the modify, sell and convert commands. Multi-row actions such
    /// as the sell basket and copying use SelectedHoldingsItems instead.
    /// </summary>
    public HoldingsItem? SelectedHoldnItem
    {
        get => this.selectedHoldnItem;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (object.Equals(this.selectedHoldnItem, value))
            {
                return;
            }

            this.selectedHoldnItem = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized21");
        }
    }

    public ObservableCollection<string> ProductList
    {
        get => this.productList;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (object.Equals(this.productList, value))
            {
                return;
            }

            this.productList = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized22");
        }
    }

    /// <summary>
    /// Holds a product's display form, as added to ProductList. Requests turn it back into the
    /// internal form with ExchProd_Data.ConvertProduct before sending.
    /// </summary>
    public string SelectedProduct
    {
        get => this.selectedProduct;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (string.Equals(this.selectedProduct, value, System.StringComparison.Ordinal))
            {
                return;
            }

            this.selectedProduct = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized23");
            // MTFChecked tracks the product choice. It is true only for the exact string "MTF" and
            // false for anything else, including null. RequestHoldings sends this flag with
            // account holdings requests.
            if(this.SelectedProduct == "MTF")
            {
                this.MTFChecked = true;
            }
            else
            {
                this.MTFChecked = false;
            }
        }
    }

    public string? CurrentToken
    {
        get => this.currentToken;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (string.Equals(this.currentToken, value, System.StringComparison.Ordinal))
            {
                return;
            }

            this.currentToken = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized24");
        }
    }

    public string? CurrentUniqueKey
    {
        get => this.currentUniqueKey;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (string.Equals(this.currentUniqueKey, value, System.StringComparison.Ordinal))
            {
                return;
            }

            this.currentUniqueKey = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized25");
        }
    }

    /// <summary>
    /// Switching the search mode resets the box's current scrip first, then either turns unique-key
    /// search on or shows the default columns. With no view set, only the flag and its notification
    /// change.
    /// </summary>
    public bool bSymSearch
    {
        get => this.symSearch;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (this.symSearch == value)
            {
                return;
            }

            this.symSearch = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized4");
            if(this.holdingsView != null)
            {
                this.holdingsView.scripSearchBox.ResetWatchScrip();
                if(this.symSearch)
                {
                    // Unique-key search is turned on only for NSE. Any other segment, including a
                    // null one, passes false to SetUniqueKeySearch.
                    bool isNse = this.SelectedExchSeg == "NSE" ? true : false;
                    this.holdingsView.scripSearchBox.SetUniqueKeySearch(isNse);
                }
                else
                {
                    this.holdingsView.scripSearchBox.ShowDefaultColumns();
                }
            }
        }
    }

    public List<string>? exchList
    {
        get => this.exchangeList;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (object.Equals(this.exchangeList, value))
            {
                return;
            }

            this.exchangeList = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized26");
        }
    }

    private string? GetSelectedExchSeg()
    {
        return this.selectedExchSeg;
    }

    /// <summary>
    /// Stores the segment and raises two notifications. The SelectedExchSeg setter raises the first
    /// of them again once it has finished setting up the view.
    /// </summary>
    private void SetSelectedExchSeg(string? exchSeg)
    {
        global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
        if (string.Equals(this.selectedExchSeg, exchSeg, System.StringComparison.Ordinal))
        {
            return;
        }

        this.selectedExchSeg = exchSeg;
        redHoldingsViewModel.OnPropertyChanged("Authorized4");
        redHoldingsViewModel.OnPropertyChanged("Authorized54");
    }

    /// <summary>
    /// A null value is never stored. If the segment is already set, a null assignment passes the
    /// equality check, skips the null branch and only raises the final notification. So once set,
    /// the segment cannot be cleared through this property.
    /// </summary>
    public string? SelectedExchSeg
    {
        get => this.GetSelectedExchSeg();
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (string.Equals(this.SelectedExchSeg, value, System.StringComparison.Ordinal))
            {
                return;
            }

            if(value != null)
            {
                this.SetSelectedExchSeg(value);
                // NSE filters the search box by the exchange list GetExchListByPE returns for NSE
                // and sets the search key to "Y". After ResetWatchScrip, the filter is applied
                // again from the stored segment, which is "NSE" on this path.
                if(this.GetSelectedExchSeg() == "NSE")
                {
                    if(this.holdingsView != null)
                    {
                        this.holdingsView.scripSearchBox.SetExchangeFilter(NorenStores.userData.GetExchListByPE("NSE"));
                        this.holdingsView.scripSearchBox.SetSearchKey("Y");
                        if(this.bSymSearch)
                        {
                            this.holdingsView.scripSearchBox.SetUniqueKeySearch(true);
                        }
                        else
                        {
                            this.holdingsView.scripSearchBox.ShowDefaultColumns();
                        }

                        this.holdingsView.scripSearchBox.ResetWatchScrip();
                        this.holdingsView.scripSearchBox.SetExchangeFilter(NorenStores.userData.GetExchListByPE(this.GetSelectedExchSeg()));
                    }
                }
                else
                {
                    // Other segments clear the search key, turn unique-key search off when symbol
                    // search is on, and filter by the segment string itself rather than a derived
                    // exchange list.
                    if(this.holdingsView != null)
                    {
                        this.holdingsView.scripSearchBox.SetSearchKey(string.Empty);
                        if(this.bSymSearch)
                        {
                            this.holdingsView.scripSearchBox.SetUniqueKeySearch(false);
                        }
                        else
                        {
                            this.holdingsView.scripSearchBox.ShowDefaultColumns();
                        }

                        this.holdingsView.scripSearchBox.ResetWatchScrip();
                        this.holdingsView.scripSearchBox.SetExchangeFilter(this.GetSelectedExchSeg());
                    }
                }
            }

            redHoldingsViewModel.OnPropertyChanged("Authorized4");
        }
    }

    public bool IsScripWiseChecked
    {
        get => this.scripWiseChecked;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (this.scripWiseChecked == value)
            {
                return;
            }

            this.scripWiseChecked = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized27");
            // Turning scrip-wise on selects the first cash exchange, which sets up the search box
            // through the SelectedExchSeg setter. Turning it off leaves the previous segment in
            // place.
            if(this.IsScripWiseChecked && this.exchList != null)
            {
                this.SelectedExchSeg = this.exchList[0];
            }
        }
    }

    public ObservableCollection<HoldingsItem> SelectedHoldingsItems
    {
        get => this.selectedHoldingsItems;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (object.Equals(this.selectedHoldingsItems, value))
            {
                return;
            }

            this.selectedHoldingsItems = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized28");
        }
    }

    public bool MTFChecked
    {
        get => this.mtfChecked;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (this.mtfChecked == value)
            {
                return;
            }

            this.mtfChecked = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized29");
        }
    }

    public string MTF_UI
    {
        get => this.mtfUi;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (string.Equals(this.mtfUi, value, System.StringComparison.Ordinal))
            {
                return;
            }

            this.mtfUi = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized30");
        }
    }

    public string CNC_UI
    {
        get => this.cncUi;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (string.Equals(this.cncUi, value, System.StringComparison.Ordinal))
            {
                return;
            }

            this.cncUi = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized31");
        }
    }

    /// <summary>
    /// Recomputed by OnHoldingsLoaded after each holdings load. It is true when at least one row
    /// has non-POA quantity.
    /// </summary>
    public bool IsEnableEDIS
    {
        get => this.enableEdis;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (this.enableEdis == value)
            {
                return;
            }

            this.enableEdis = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized32");
        }
    }

    /// <summary>
    /// Set false when a holdings request is sent. OnHoldingsLoaded and ResetForm set it back to
    /// true.
    /// </summary>
    public bool bEnableHoldgBtn
    {
        get => this.enableHoldgBtn;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (this.enableHoldgBtn == value)
            {
                return;
            }

            this.enableHoldgBtn = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized33");
        }
    }

    /// <summary>
    /// Read from the entity store on every access, so the list is not cached in this view model.
    /// </summary>
    public ObservableCollection<string> Accounts => NorenStores.entityStore.GetAccounts();

    public string StatusBarTotalInv
    {
        get => this.totalInvText;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (string.Equals(this.totalInvText, value, System.StringComparison.Ordinal))
            {
                return;
            }

            this.totalInvText = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized34");
        }
    }

    public string StatusBarCurVal
    {
        get => this.curValText;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (string.Equals(this.curValText, value, System.StringComparison.Ordinal))
            {
                return;
            }

            this.curValText = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized35");
        }
    }

    public string StatusBarPNL
    {
        get => this.pnlText;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (string.Equals(this.pnlText, value, System.StringComparison.Ordinal))
            {
                return;
            }

            this.pnlText = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized36");
        }
    }

    public string StatusBarDayChange
    {
        get => this.dayChangeText;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (string.Equals(this.dayChangeText, value, System.StringComparison.Ordinal))
            {
                return;
            }

            this.dayChangeText = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized37");
        }
    }

    public MilaBex.NorenConstants.EntityType CurrentEntityType
    {
        get => this.currentEntityType;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (this.currentEntityType == value)
            {
                return;
            }

            this.currentEntityType = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized38");
        }
    }

    public bool IsCli
    {
        get => this.isCli;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (this.isCli == value)
            {
                return;
            }

            try
            {
                this.isCli = value;
                redHoldingsViewModel.OnPropertyChanged("Authorized39");
                // Switching between client and pro mode clears AccountId, so an id taken in one
                // mode is not carried into the other.
                this.AccountId = string.Empty;
            }
            catch(Exception)
            {
            }
        }
    }

    public bool IsPro
    {
        get => this.isPro;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (this.isPro == value)
            {
                return;
            }

            this.isPro = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized40");
        }
    }

    /// <summary>
    /// Set by the load and search methods to record whether AccountId came from Exch_Pcode. The add
    /// and modify windows receive it.
    /// </summary>
    public bool IsProId
    {
        get => this.isProId;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (this.isProId == value)
            {
                return;
            }

            this.isProId = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized41");
        }
    }

    public string? AccountId
    {
        get => this.accountId;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (string.Equals(this.accountId, value, System.StringComparison.Ordinal))
            {
                return;
            }

            this.accountId = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized42");
        }
    }

    /// <summary>
    /// Read from the entity store on every access, like Accounts.
    /// </summary>
    public ObservableCollection<string> ExchPcodeList => NorenStores.entityStore.GetUnsubscribedClients();

    public string Exch_Pcode
    {
        get => this.exchPcode;
        set
        {
            global::SyvaDex.REDHoldingsViewModel redHoldingsViewModel = this;
            if (string.Equals(this.exchPcode, value, System.StringComparison.Ordinal))
            {
                return;
            }

            this.exchPcode = value;
            redHoldingsViewModel.OnPropertyChanged("Authorized43");
        }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Puts the window back into client mode with no account or pro code, unsubscribes and removes
    /// all rows, and moves focus to the client search box. The view must already be set, because
    /// holdingsView is used without a check.
    /// </summary>
    public void ResetForm(bool showMessage)
    {
        this.bEnableHoldgBtn = true;
        this.IsCli = true;
        this.AccountId = string.Empty;
        this.holdingsView.clientSearchBox.ShowClientList();
        this.Exch_Pcode = string.Empty;
        this.ClearHoldings();
        if(this.IsCli)
        {
            this.holdingsView.clientSearchBox.FocusSearchLater();
        }
        else
        {
            this.holdingsView.filterComboBox.Focus();
        }
    }

    /// <summary>
    /// Copies the search box selection into the key the current segment uses: UniqueKey for NSE,
    /// Token otherwise. A missing selection or missing ScripInfo leaves both keys unchanged, so
    /// ValidateScripInput then sees whatever key an earlier pick left behind.
    /// </summary>
    private void UpdateCurrentScrip()
    {
        if(this.holdingsView != null)
        {
            global::SyvaDex.UFT_Stores.MarketWatchItem? scripItem = this.holdingsView.scripSearchBox.GetSelectedItem();
            if(scripItem != null && scripItem.ScripInfo != null)
            {
                if(this.SelectedExchSeg == "NSE")
                {
                    this.CurrentUniqueKey = scripItem.ScripInfo.UniqueKey;
                }
                else
                {
                    this.CurrentToken = scripItem.Token;
                }
            }
        }
    }

    /// <summary>
    /// Requests holdings for the selected scrip across accounts. For NSE it prefers the scrip's
    /// interop key and interop segment. With only an interop key, or with none, it lists each
    /// non-null peer from ScripsStore.GetPeers as a matching exchange/token pair. Other segments
    /// send the selected segment and the scrip's token. A null selection sends nothing, after the
    /// list has already been cleared.
    /// </summary>
    public void RequestScripwiseHoldings(bool showMessage)
    {
        if(!this.ValidateScripInput(showMessage))
        {
            return;
        }

        // The button is disabled and old rows are unsubscribed and removed before sending, so
        // replies fill an empty list.
        this.bEnableHoldgBtn = false;
        this.ClearHoldings();
        GetHoldingInfo? holdingRequest;
        global::SyvaDex.UFT_Stores.MarketWatchItem? scripItem = this.holdingsView.scripSearchBox.GetSelectedItem();
        if(scripItem != null && scripItem.ScripInfo != null)
        {
            holdingRequest = new GetHoldingInfo();
            if(this.SelectedExchSeg == "NSE")
            {
                try
                {
                    this.CurrentUniqueKey = scripItem.ScripInfo.UniqueKey;
                    // Interop fields are used only when both the key and the segment are
                    // non-empty. A key without a segment falls through to the peer listing below.
                    if(!string.IsNullOrEmpty(scripItem.ScripInfo?.InteropKey))
                    {
                        if(!string.IsNullOrEmpty(scripItem.ScripInfo?.InteropExchSeg))
                        {
                            holdingRequest.InteropKey = scripItem.ScripInfo?.InteropKey;
                            holdingRequest.InteropExchSeg = scripItem.ScripInfo?.InteropExchSeg;
                        }
                        else
                        {
                            // ExchSegs and Tokens are filled together, one entry per peer, so
                            // index i of each list describes the same scrip.
                            List<UFT_Stores.MarketWatchItem>? linkedScrips = ScripsStore.GetPeers(scripItem.ScripInfo.UniqueKey);
                            if(linkedScrips != null)
                            {
                                foreach(UFT_Stores.MarketWatchItem linkedScrip in linkedScrips)
                                {
                                    if(linkedScrip != null)
                                    {
                                        holdingRequest.ExchSegs.Add(linkedScrip?.ScripInfo.Exchange);
                                        holdingRequest.Tokens.Add(linkedScrip?.ScripInfo.Token);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        List<UFT_Stores.MarketWatchItem>? linkedScrips = ScripsStore.GetPeers(scripItem.ScripInfo.UniqueKey);
                        if(linkedScrips != null)
                        {
                            foreach(UFT_Stores.MarketWatchItem linkedScrip in linkedScrips)
                            {
                                if(linkedScrip != null)
                                {
                                    holdingRequest.ExchSegs.Add(linkedScrip?.ScripInfo.Exchange);
                                    holdingRequest.Tokens.Add(linkedScrip?.ScripInfo.Token);
                                }
                            }
                        }
                    }
                }
                catch
                {
                    // If anything in the interop branch throws, the request falls back to the same
                    // peer listing built from the unique key.
                    List<UFT_Stores.MarketWatchItem>? fallbackScrips = ScripsStore.GetPeers(scripItem.ScripInfo.UniqueKey);
                    if(fallbackScrips != null)
                    {
                        foreach(UFT_Stores.MarketWatchItem fallbackScrip in fallbackScrips)
                        {
                            if(fallbackScrip != null)
                            {
                                holdingRequest.ExchSegs.Add(fallbackScrip?.ScripInfo.Exchange);
                                holdingRequest.Tokens.Add(fallbackScrip?.ScripInfo.Token);
                            }
                        }
                    }
                }
            }
            else
            {
                // Non-NSE requests carry exactly one segment/token pair, taken from the selected
                // segment and the search box item.
                holdingRequest.ExchSegs.Add(this.SelectedExchSeg);
                holdingRequest.Tokens.Add(scripItem.Token);
            }

            // AcctId is fixed to "0" for scrip-wise requests. The product is converted from
            // display to internal form, and the source user is the logged-in user.
            holdingRequest.AcctId = "0";
            holdingRequest.Product = ExchProd_Data.ConvertProduct(this.SelectedProduct, MilaBex.NorenConstants.UFTDataForm.Internal);
            holdingRequest.SrcUserId = NorenStores.userData.LoggedInUser;

            // The scrip key is the selected segment, a pipe and the first token. For example,
            // segment "BSE" with token "500" gives "BSE|500". When only the interop fields were
            // set, the interop key takes the token's place.
            string? scripKey;
            if(holdingRequest.Tokens != null && holdingRequest.Tokens.Count > 0)
            {
                scripKey = (this.SelectedExchSeg) + "|" + holdingRequest.Tokens[0];
            }
            else
            {
                scripKey = (this.SelectedExchSeg) + "|" + holdingRequest.InteropKey;
            }

            SyreVex.OnResponse responseHandler;
            responseHandler = new SyreVex.OnResponse(this.OnHoldingsResponse);
            // Replies for this request come back through OnHoldingsResponse on this instance. The
            // scrip key is passed along to SendScripwiseHoldings.
            ReqBroker.SendScripwiseHoldings(responseHandler, holdingRequest, scripKey);
        }
    }

    /// <summary>
    /// Checks run in a fixed order and stop at the first failure: a segment is chosen, a scrip is
    /// selected, the search box's own validation passes, the key for the segment is present, and a
    /// product is chosen. A blank key also resets the search box selection. Messages depend on
    /// showMessage, except for the product check, which always shows its message.
    /// </summary>
    public bool ValidateScripInput(bool showMessage)
    {
        if(this.SelectedExchSeg == null)
        {
            if(showMessage)
            {
                UFT_Helper.ShowMessageBox(null, "syvadex", "Select Exchange", MilaBex.NorenConstants.IconType.MessageBoxInformation);
            }

            return false;
        }

        if(this.holdingsView.scripSearchBox.GetSelectedItem() == null)
        {
            if(showMessage)
            {
                UFT_Helper.ShowMessageBox(null, "syvadex", "Authorized44", MilaBex.NorenConstants.IconType.MessageBoxInformation);
            }

            return false;
        }

        if(this.SelectedExchSeg == "NSE")
        {
            if(!this.holdingsView.scripSearchBox.Validate(null, "Symbol"))
            {
                return false;
            }

            // A key that is null, empty or only spaces fails this check.
            if(string.IsNullOrEmpty(this.CurrentUniqueKey) || string.IsNullOrWhiteSpace(this.CurrentUniqueKey))
            {
                this.holdingsView.scripSearchBox.ResetWatchScrip();
                if(showMessage)
                {
                    UFT_Helper.ShowMessageBox(null, "syvadex", "Symbol", MilaBex.NorenConstants.IconType.MessageBoxInformation);
                }

                return false;
            }
        }
        else
        {
            if(showMessage)
            {
                if(!this.holdingsView.scripSearchBox.Validate(null, "Trading Symbol"))
                {
                    return false;
                }
            }

            if(string.IsNullOrEmpty(this.CurrentToken) || string.IsNullOrWhiteSpace(this.CurrentToken))
            {
                this.holdingsView.scripSearchBox.ResetWatchScrip();
                if(showMessage)
                {
                    UFT_Helper.ShowMessageBox(null, "syvadex", "Trading Symbol", MilaBex.NorenConstants.IconType.MessageBoxInformation);
                }

                return false;
            }
        }

        if(this.SelectedProduct == null)
        {
            UFT_Helper.ShowMessageBox(null, "syvadex", "Select Product", MilaBex.NorenConstants.IconType.MessageBoxInformation);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Goes through the property so that turning scrip-wise on also runs the default-segment
    /// selection in its setter.
    /// </summary>
    public void ToggleScripWise()
    {
        this.IsScripWiseChecked = !this.IsScripWiseChecked;
    }

    /// <summary>
    /// When neither client mode nor pro mode is set, focus stays where it is.
    /// </summary>
    public void FocusAccountInput()
    {
        if(this.IsCli)
        {
            this.holdingsView.clientSearchBox.FocusSearchLater();
        }
        else
        {
            if(this.IsPro)
            {
                this.holdingsView.filterComboBox.Focus();
            }
        }
    }

    /// <summary>
    /// Wraps one deserialized holding in a HoldingsItem and appends it to HoldingsList.
    /// </summary>
    public void AddHolding(HoldingInfoParam holdingInfo)
    {
        global::SyvaDex.HoldingsItem hldgItm = new global::SyvaDex.HoldingsItem(holdingInfo);
        this.HoldingsList.Add(hldgItm);
    }

    /// <summary>
    /// unsubscribeData is called on every item before the list is emptied. Calling Clear first would drop the
    /// references to the items.
    /// </summary>
    public void ClearHoldings()
    {
        foreach(global::SyvaDex.HoldingsItem holdingsItem in this.HoldingsList)
        {
            holdingsItem.unsubscribeData();
        }

        this.HoldingsList.Clear();
    }

    /// <summary>
    /// Must run before any member that dereferences holdingsView without checking it.
    /// </summary>
    public void SetView(RedHoldings view)
    {
        this.holdingsView = view;
    }

    public bool IsGeneralUser()
    {
        if(this.CurrentEntityType == MilaBex.NorenConstants.EntityType.GeneralUser)
        {
            return true;
        }

        return false;
    }

    public void ClearList()
    {
        this.ClearHoldings();
    }

    /// <summary>
    /// Client mode takes the account from the client search box and pro mode takes it from
    /// Exch_Pcode. With neither mode, AccountId stays empty and RequestHoldings stops at validation
    /// without a message, because showMessage is false here.
    /// </summary>
    public void LoadClientHoldings()
    {
        this.AccountId = string.Empty;
        if(this.IsCli)
        {
            this.AccountId = this.holdingsView.clientSearchBox.__getSelectedViewId();
            this.IsProId = false;
        }
        else if(this.IsPro)
        {
            this.IsProId = true;
            this.AccountId = this.Exch_Pcode;
        }

        this.RequestHoldings(false);
    }

    /// <summary>
    /// Uses the pro code as the account whatever IsPro says, and shows no message when validation
    /// fails.
    /// </summary>
    public void LoadProHoldings()
    {
        this.IsProId = true;
        this.AccountId = this.Exch_Pcode;
        this.RequestHoldings(false);
    }

    /// <summary>
    /// Only a null or empty id fails, so an id of spaces passes. In client mode a failure moves
    /// focus back to the client search box, even when no message is shown.
    /// </summary>
    public bool ValidateAccountId(bool showMessage)
    {
        if(string.IsNullOrEmpty(this.AccountId))
        {
            if(showMessage)
            {
                UFT_Helper.ShowMessageBox(null, "syvadex", "Client Id cannot be empty", MilaBex.NorenConstants.IconType.MessageBoxInformation);
            }

            if(this.IsCli)
            {
                this.holdingsView.clientSearchBox.FocusSearchLater();
            }

            return false;
        }

        return true;
    }

    /// <summary>
    /// Scrip-wise mode requests one scrip across accounts, with messages on. Otherwise the account
    /// comes from Exch_Pcode in pro mode or from the client search box in any other mode. The
    /// request is then made through RequestHoldings on NorenStores.redHoldingsViewModel.
    /// </summary>
    public void SearchHoldings()
    {
        if(this.IsScripWiseChecked)
        {
            this.RequestScripwiseHoldings(true);
        }
        else
        {
            if(this.IsPro)
            {
                this.IsProId = true;
                this.AccountId = this.Exch_Pcode;
            }
            else
            {
                this.IsProId = false;
                this.AccountId = this.holdingsView.clientSearchBox.__getSelectedViewId();
            }

            NorenStores.redHoldingsViewModel.RequestHoldings(true);
        }
    }

    /// <summary>
    /// Builds a scrip-wise request from explicit arguments rather than the search box, and
    /// RefreshHoldings calls it. It does not validate or clear the list, but it does disable the
    /// button. It passes a null scrip key to SendScripwiseHoldings.
    /// </summary>
    public void RequestScripwiseHoldings(string exchSeg, string? interopKey, string exchange, string token)
    {
        GetHoldingInfo holdingRequest = new GetHoldingInfo();
        if(exchSeg == "NSE")
        {
            try
            {
                // exchSeg is "NSE" on this path, so only interopKey decides whether the interop
                // fields or the peer listing are used.
                if(!string.IsNullOrEmpty(interopKey) && !string.IsNullOrEmpty(exchSeg))
                {
                    holdingRequest.InteropKey = interopKey;
                    holdingRequest.InteropExchSeg = exchSeg;
                }
                else
                {
                    List<UFT_Stores.MarketWatchItem>? linkedScrips = ScripsStore.GetPeers(interopKey);
                    if(linkedScrips != null)
                    {
                        foreach(UFT_Stores.MarketWatchItem linkedScrip in linkedScrips)
                        {
                            if(linkedScrip != null)
                            {
                                holdingRequest.ExchSegs.Add(linkedScrip?.ScripInfo.Exchange);
                                holdingRequest.Tokens.Add(linkedScrip?.ScripInfo.Token);
                            }
                        }
                    }
                }
            }
            catch
            {
                List<UFT_Stores.MarketWatchItem>? fallbackScrips = ScripsStore.GetPeers(interopKey);
                if(fallbackScrips != null)
                {
                    foreach(UFT_Stores.MarketWatchItem fallbackScrip in fallbackScrips)
                    {
                        if(fallbackScrip != null)
                        {
                            holdingRequest.ExchSegs.Add(fallbackScrip?.ScripInfo.Exchange);
                            holdingRequest.Tokens.Add(fallbackScrip?.ScripInfo.Token);
                        }
                    }
                }
            }
        }
        else
        {
            // Non-NSE requests use the exchange and token exactly as the caller passed them.
            holdingRequest.ExchSegs.Add(exchange);
            holdingRequest.Tokens.Add(token);
        }

        holdingRequest.AcctId = "0";
        holdingRequest.Product = ExchProd_Data.ConvertProduct(this.SelectedProduct, MilaBex.NorenConstants.UFTDataForm.Internal);
        holdingRequest.SrcUserId = NorenStores.userData.LoggedInUser;
        this.bEnableHoldgBtn = false;
        SyreVex.OnResponse responseHandler;
        responseHandler = new SyreVex.OnResponse(this.OnHoldingsResponse);
        ReqBroker.SendScripwiseHoldings(responseHandler, holdingRequest, null);
    }

    /// <summary>
    /// Repeats a request for the given arguments without validating. Scrip-wise mode goes to the
    /// argument-driven overload. Account mode sends accountId with the MTF flag of
    /// NorenStores.redHoldingsViewModel, and neither clears the list nor disables the button.
    /// </summary>
    public void RefreshHoldings(string accountId, string exchSeg, string? interopKey, string exchange, string token)
    {
        if(this.IsScripWiseChecked)
        {
            this.RequestScripwiseHoldings(exchSeg, interopKey, exchange, token);
        }
        else
        {
            SyreVex.OnResponse responseHandler;
            responseHandler = new SyreVex.OnResponse(NorenStores.redHoldingsViewModel.OnHoldingsResponse);
            ReqBroker.SendGetHoldings(responseHandler, accountId, NorenStores.redHoldingsViewModel.MTFChecked, true);
        }
    }

    /// <summary>
    /// Validates the input for the current mode, requests holdings again with messages on, then
    /// opens the add window. It passes the account, MTF flag, selected scrip (null in account
    /// mode), IsPro, segment and search mode. A failed validation returns before any window opens.
    /// </summary>
    public void OnAddHoldings(object parameter)
    {
        global::SyvaDex.UFT_Stores.MarketWatchItem? scripItem = null;
        if(this.IsScripWiseChecked)
        {
            if(!this.ValidateScripInput(true))
            {
                return;
            }

            this.RequestScripwiseHoldings(true);
            scripItem = this.holdingsView.scripSearchBox.GetSelectedItem();
        }
        else
        {
            if(!this.ValidateAccountId(true))
            {
                return;
            }

            this.RequestHoldings(true);
        }

        NorenStores.uft_GCommands.OpenWindow("Authorized45", this.AccountId, this.MTFChecked, scripItem, this.IsPro, this.SelectedExchSeg, this.bSymSearch);
    }

    /// <summary>
    /// Same flow as OnAddHoldings, but opens the T1 window and passes IsProId as the pro flag.
    /// </summary>
    public void OnAddT1Holdings(object parameter)
    {
        global::SyvaDex.UFT_Stores.MarketWatchItem? scripItem = null;
        if(this.IsScripWiseChecked)
        {
            if(!this.ValidateScripInput(true))
            {
                return;
            }

            this.RequestScripwiseHoldings(true);
            scripItem = this.holdingsView.scripSearchBox.GetSelectedItem();
        }
        else
        {
            if(!this.ValidateAccountId(true))
            {
                return;
            }

            this.RequestHoldings(true);
        }

        NorenStores.uft_GCommands.OpenWindow("Authorized46", this.AccountId, this.MTFChecked, scripItem, this.IsProId, this.SelectedExchSeg, this.bSymSearch);
    }

    /// <summary>
    /// Same flow again for the non-POA window, also passing IsProId.
    /// </summary>
    private void OnAddNonPoaHoldings(object? parameter)
    {
        global::SyvaDex.UFT_Stores.MarketWatchItem? scripItem = null;
        if(this.IsScripWiseChecked)
        {
            if(!this.ValidateScripInput(true))
            {
                return;
            }

            this.RequestScripwiseHoldings(true);
            scripItem = this.holdingsView.scripSearchBox.GetSelectedItem();
        }
        else
        {
            if(!this.ValidateAccountId(true))
            {
                return;
            }

            this.RequestHoldings(true);
        }

        NorenStores.uft_GCommands.OpenWindow("Authorized47", this.AccountId, this.MTFChecked, scripItem, this.IsProId, this.SelectedExchSeg, this.bSymSearch);
    }

    /// <summary>
    /// The click does nothing at all unless the user's enabled segment set contains the required
    /// entry. The focused row must be a regular holding to open the edit window. Otherwise a
    /// message is shown.
    /// </summary>
    public void OnModifyHoldings(object parameter)
    {
        if(NorenStores.userData.EnabledSegSet.Contains("Authorized"))
        {
            if(this.SelectedHoldnItem != null && this.SelectedHoldnItem.IsHolding)
            {
                NorenStores.uft_GCommands.OpenWindow("Authorized45", this.AccountId, this.MTFChecked, this.SelectedHoldnItem, this.IsProId);
            }
            else
            {
                UFT_Helper.ShowMessageBox(null, "syvadex", "Select a holding to modify", MilaBex.NorenConstants.IconType.MessageBoxInformation);
            }
        }
    }

    /// <summary>
    /// Opens the T1 edit window only for a row flagged IsT1Holding. This command has no segment-set
    /// check.
    /// </summary>
    public void OnModifyT1Holdings(object parameter)
    {
        if(this.SelectedHoldnItem != null && this.SelectedHoldnItem.IsT1Holding)
        {
            NorenStores.uft_GCommands.OpenWindow("Authorized46", this.AccountId, this.MTFChecked, this.SelectedHoldnItem, this.IsProId);
        }
        else
        {
            UFT_Helper.ShowMessageBox(null, "syvadex", "Select a holding to modify", MilaBex.NorenConstants.IconType.MessageBoxInformation);
        }
    }

    /// <summary>
    /// Sums the grid's VisibleItems rather than HoldingsList, so the totals follow whatever rows
    /// the grid currently shows. For example, visible rows with PNL 12.5 and -2.25 give
    /// StatusBarPNL "10.25". Unchanged strings raise no notification. The base tick runs whether or
    /// not a view is set.
    /// </summary>
    public override void OnTimerTick(object? sender, EventArgs e)
    {
        if(this.holdingsView != null)
        {
            double totalInvestment = 0;
            double currentValue = 0;
            double totalPnl = 0;
            double dayChange = 0;
            foreach(HoldingsItem? visibleItem in this.holdingsView.reddatagrid.VisibleItems)
            {
                if(visibleItem != null)
                {
                    totalInvestment += visibleItem.TotalInvstmnt;
                    currentValue += visibleItem.CurrentValue;
                    totalPnl += visibleItem.PNL;
                    dayChange += visibleItem.DayChange;
                }
            }

            this.StatusBarTotalInv = String.Format("{0:0.00}", totalInvestment);
            this.StatusBarCurVal = String.Format("{0:0.00}", currentValue);
            this.StatusBarPNL = String.Format("{0:0.00}", totalPnl);
            this.StatusBarDayChange = String.Format("{0:0.00}", dayChange);
        }

        base.OnTimerTick(sender, e);
    }

    public void SetEntityType(MilaBex.NorenConstants.EntityType entityType)
    {
        this.CurrentEntityType = entityType;
    }

    /// <summary>
    /// Validates the account, disables the button and clears the rows, then asks for that account's
    /// holdings with the current MTF flag. Replies come back through OnHoldingsResponse.
    /// </summary>
    public void RequestHoldings(bool showMessage)
    {
        if(!this.ValidateAccountId(showMessage))
        {
            return;
        }

        this.bEnableHoldgBtn = false;
        this.ClearHoldings();
        SyreVex.OnResponse responseHandler;
        responseHandler = new SyreVex.OnResponse(this.OnHoldingsResponse);
        ReqBroker.SendGetHoldings(responseHandler, this.AccountId, this.MTFChecked, true);
    }

    /// <summary>
    /// Runs once per streamed reply. Dispatcher.Invoke runs the body synchronously on the UI
    /// thread, where HoldingsList and the bound properties can be changed. The last reply carries
    /// no row: the handler receives null with the last flag set, then OnHoldingsLoaded runs. Any
    /// other payload is deserialized as HoldingInfoParam, and a null result is dropped.
    /// </summary>
    public void OnHoldingsResponse(IExtensible response, bool isLast, byte[]? header, byte[]? payload)
    {
        System.Windows.Application.Current.Dispatcher.Invoke(() =>
        {
            if(isLast)
            {
                NorenStores.NorenUFT_Handler.OnGetHoldingsResponse(null, true, header, payload);
                this.OnHoldingsLoaded();
                return;
            }

            HoldingInfoParam? holdingInfo = UFT_Convertor.ProtoDeSerializer<HoldingInfoParam>(payload, true);
            if(holdingInfo != null)
            {
                NorenStores.NorenUFT_Handler.OnGetHoldingsResponse(holdingInfo, false, header, payload);
            }
        });
    }

    /// <summary>
    /// Each sell command passes the focused row, which may be null, and a window identifier to
    /// UFT_Invoker. The three commands differ only in that identifier.
    /// </summary>
    public void OnSellOnNse(object parameter)
    {
        UFT_Invoker.ConvertOrderToSellBSEorNSE(this.SelectedHoldnItem, false, "Authorized48");
    }

    public void OnSellOnBse(object parameter)
    {
        UFT_Invoker.ConvertOrderToSellBSEorNSE(this.SelectedHoldnItem, false, "Authorized49");
    }

    public void OnSellOnMse(object parameter)
    {
        UFT_Invoker.ConvertOrderToSellBSEorNSE(this.SelectedHoldnItem, false, "Authorized50");
    }

    /// <summary>
    /// OMS admins use the first account in the entity store when there is one, otherwise the form's
    /// AccountId, and other users use AccountId. The handshake is the session id, "|admin:" and the
    /// account, for example "S1|admin:A1". "|txtsymbol=" is appended when IsEdisSymbolInHandshake
    /// returns true. Nothing is sent if the session id is blank or no account is known.
    /// </summary>
    public void OpenEdis()
    {
        string? edisAccountId = null;
        if(NorenStores.userData.UserPrivilege == MilaBex.NorenConstants.UserPrev.OmsAdmin)
        {
            if(NorenStores.entityStore.GetAccounts()?.Count > 0)
            {
                edisAccountId = NorenStores.entityStore.GetAccounts()[0];
            }
            else
            {
                edisAccountId = this.AccountId;
            }
        }
        else
        {
            edisAccountId = this.AccountId;
        }

        if(!string.IsNullOrEmpty(NorenStores.userData.UserSessionID) && !string.IsNullOrWhiteSpace(NorenStores.userData.UserSessionID) && !string.IsNullOrEmpty(edisAccountId))
        {
            string handshakeRequest = NorenStores.userData.UserSessionID + "|admin:" + edisAccountId;
            handshakeRequest += (NorenStores.userData.IsEdisSymbolInHandshake() ? ("|txtsymbol=") : string.Empty);
            MilaBex.ReqBroker.GetHandShakeToken(MainWindowViewModel.HandShakeTokenReceived, handshakeRequest, string.Empty);
        }
    }

    /// <summary>
    /// Re-enables the search button and turns e-DIS on when any row has regular or T1 non-POA
    /// quantity above zero. The loop stops at the first such row. An empty list leaves e-DIS off.
    /// </summary>
    public void OnHoldingsLoaded()
    {
        this.bEnableHoldgBtn = true;
        this.IsEnableEDIS = false;
        foreach(global::SyvaDex.HoldingsItem holdingsItem in this.HoldingsList)
        {
            if(holdingsItem.NonPOAQty > 0 || holdingsItem.T1NonPOAQty > 0)
            {
                this.IsEnableEDIS = true;
                break;
            }
        }
    }

    /// <summary>
    /// A multi-row action: it uses SelectedHoldingsItems, not SelectedHoldnItem. A null or empty
    /// selection only shows a message.
    /// </summary>
    public void OnCreateSellBasket(object parameter)
    {
        if(this.SelectedHoldingsItems == null || this.SelectedHoldingsItems.Count == 0)
        {
            UFT_Helper.ShowMessageBox(null, "syvadex", "Authorized52", MilaBex.NorenConstants.IconType.MessageBoxInformation);
        }
        else
        {
            BasketOrderWindow.RemapHoldings(this.SelectedHoldingsItems);
        }
    }

    /// <summary>
    /// Each row contributes its NSE market-watch item, or its BSE item when it has no NSE one, and
    /// rows with neither are skipped. An empty list, an empty AccountId and no usable items all
    /// show the same message. The watch is named after the account id followed by a newline.
    /// </summary>
    private void OpenMarketWatch()
    {
        if(this.HoldingsList == null || this.HoldingsList.Count == 0)
        {
            global::SyvaDex.UFT_Helper.ShowMessageBox(null, "syvadex", "Authorized0", global::MilaBex.NorenConstants.IconType.MessageBoxInformation);
        }
        else
        {
            System.Collections.Generic.List<global::SyvaDex.UFT_Stores.MarketWatchItem> scripItems = new System.Collections.Generic.List<global::SyvaDex.UFT_Stores.MarketWatchItem>();
            string? watchAccountId = this.AccountId;
            if(string.IsNullOrEmpty(watchAccountId))
            {
                global::SyvaDex.UFT_Helper.ShowMessageBox(null, "syvadex", "Authorized0", global::MilaBex.NorenConstants.IconType.MessageBoxInformation);
                return;
            }

            foreach(global::SyvaDex.HoldingsItem holdingsItem in this.HoldingsList)
            {
                if(holdingsItem.NSEmwItem != null)
                {
                    scripItems.Add(holdingsItem.NSEmwItem);
                }
                else
                {
                    if(holdingsItem.BSEmwItem != null)
                    {
                        scripItems.Add(holdingsItem.BSEmwItem);
                    }
                }
            }

            if(scripItems.Count == 0)
            {
                global::SyvaDex.UFT_Helper.ShowMessageBox(null, "syvadex", "Authorized0", global::MilaBex.NorenConstants.IconType.MessageBoxInformation);
                return;
            }

            System.String watchName = watchAccountId + System.Environment.NewLine;
            global::SyvaDex.NorenStores.uft_GCommands.OpenWindow("Authorized0", watchName, scripItems);
        }
    }

    /// <summary>
    /// Snapshots the current multi-row selection into the shared copiedItems collection, replacing
    /// the previous copy, and publishes that same collection on NorenStores.
    /// </summary>
    public void CopyScrips()
    {
        this.copiedItems.Clear();
        foreach(global::SyvaDex.HoldingsItem? selectedItem in this.SelectedHoldingsItems)
        {
            this.copiedItems.Add(selectedItem);
        }

        NorenStores.CopiedItems = this.copiedItems;
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Both conversions pass the focused row, which may be null, and differ only in the flag
    /// OpenConvertWindow forwards.
    /// </summary>
    public void OnConvToT0(object? parameter)
    {
        this.OpenConvertWindow(true);
    }

    public void OnConvToNrml(object? parameter)
    {
        this.OpenConvertWindow(false);
    }

    private void OpenConvertWindow(bool toT0)
    {
        NorenStores.uft_GCommands.OpenWindow("Authorized53", this.SelectedHoldnItem, toT0);
    }
    
    /// <summary>
    /// Parameterless wrappers for the RelayCommands, each forwarding to the matching public or
    /// private method.
    /// </summary>
    private void SearchHoldingsClicked()
    {
        this.SearchHoldings();
    }

    private void EdisClicked()
    {
        this.OpenEdis();
    }

    private void OpenMktWatchClicked()
    {
        this.OpenMarketWatch();
    }

    private void CopyScripsClicked()
    {
        this.CopyScrips();
    }

    private void ToggleSwitchClicked()
    {
        this.ToggleScripWise();
    }

    /// <summary>
    /// Target of the ScripChanged delegate set in the constructor.
    /// </summary>
    private void ScripChangedHandler()
    {
        this.UpdateCurrentScrip();
    }
    #endregion
}
