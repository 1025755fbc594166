/*
 * Backs the window for creating, modifying, viewing and deleting theme definitions. It holds the
 * form state the window binds to and keeps constituent rows in two places: ConstituentList and
 * ConstituentsDef, which is keyed by "name|exchange|token". It turns those rows into MagDefinition
 * requests sent through ReqBroker. SetWindow has to run before most methods, because they read
 * controls from _win. SetTHMActionType sets THMAction, which decides whether the submit command
 * creates, modifies or deletes, and which name goes into new row keys. Weightage is typed as a
 * percent and scaled by the definition's precision when a request is built. Broker callbacks
 * switch to the UI thread through the dispatcher before they touch bound state or the theme store.
 */
namespace SyvaDex;

using FontAwesome.Sharp;
using MilaBex;
using SyreVex;
using OmsProtos;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.ConstrainedExecution;
using System.Windows;
using System.Windows.Threading;
using SyvaDex.UFT_Stores;
using static MilaBex.NorenConstants;

public sealed partial class CreateMagDefViewModel : BaseWinViewModel
{
    /// <summary>
    /// Request tags passed to SendMAgDefinitionUpdateReq so the add and modify paths stay apart;
    /// each tag is paired with its own response handler.
    /// </summary>
    private const string MagAddReqTag = "MAG_ADD";
    private const string MagModReqTag = "MAG_MOD";
    /// <summary>
    /// Appended to the theme name decoded from a modify response to form the log line.
    /// </summary>
    private const string MagModSuccMsg = " modified";
    /// <summary>
    /// Log text written by OnAllMagDefinitionEx when its usertag check passes.
    /// </summary>
    private const string MagListRespMsg = "Theme definitions";

    /// <summary>
    /// Window given by SetWindow. Validation, adding, resetting and mode setup read controls
    /// through it, so those calls need it set first.
    /// </summary>
    private CreateMagDefWin _win;
    private RelayCommand _cmdAddConstituent;
    private RelayCommand _cmdClearBaskets;
    private RelayCommand _cmdCreateMAG;
    private RelayCommand _cmdRefreshThemesAndConst;

    private string selectedMagDirection;
    private ObservableCollection<ConstituentItem> constituentList;
    private string magName;

    /// <summary>
    /// Backs ActualWeightagePrec, the ceiling that ValidateReq compares the summed percent
    /// weightages against; ResetDefaultValues puts it back to 100.
    /// </summary>
    private long StartPrec = 100 ;
    /// <summary>
    /// Backs WeightageResp. OnSelectTheme loads it from the selected theme, and ModifyMag uses it
    /// to scale each weightage; it stays 10000 until a theme is loaded.
    /// </summary>
    private long EndPrec = 10000;
    private string magDescription;
    private List<string> enabledMagType;
    private List<string> enabledExch;
    private List<string> prodList;
    private string selectedProduct;
    private List<string> enabledMagDirection;
    private string selectedMagType;

    public string exchange;
    private double weightage;

    private string tradingSymbol;
    /// <summary>
    /// Rows keyed "themeName|exchange|token" and kept next to ConstituentList. AddConstituents uses
    /// it to update an existing row instead of adding a second one, and removal and delete
    /// responses use it to find rows by key.
    /// </summary>
    public Dictionary<string, ConstituentItem> ConstituentsDef;
    private UFT_Stores.MarketWatchItem currentScrip;
    private string thtoken;
    private Visibility showThemeBasketText;
    private Visibility showThemeBasketCtrl;
    private Visibility showDefButton;
    private Visibility showAddBasket;
    private Visibility showModBasket;
    private Visibility showViewBasket;
    private Visibility showDeleteBasket;
    private bool chkStateAdd;
    private bool chkStateMod;
    private bool chkStateView;
    private bool chkStateDelete;
    /// <summary>
    /// Mode chosen by SetTHMActionType; CreateOrEditMag, CreateMag, ModifyMag, AddConstituents and
    /// RemoveConstituents all branch on it.
    /// </summary>
    public UFTConstants.THM_Action THMAction;
    private string winTittle;
    private string btnText;
    private bool isRefreshBtnEnabled = true;
    private double totalWeightage;
    private string selectedThemeName;
    private ConstituentItem selectedItem;
    private bool isAddScripEnabled = false;
    private IconChar addButtonicon = IconChar.Plus;

    /// <summary>
    /// Fills the fixed type and direction choices and preselects the first of each ("Group",
    /// "Bullish"). The exchange list comes from the logged-in user's segments.
    /// </summary>
    public CreateMagDefViewModel() 
    {
        EnabledMagType = new List<string>();
        EnabledMagType.Add("Group");
        EnabledMagType.Add("Constituent");
        SelectedMagType = EnabledMagType[0];

        EnabledExch = new List<string>();
        EnabledExch.AddRange(NorenStores.userData.GetExchSegmentList());

        cmdAddConstituent = new RelayCommand(OnCommandAddConstituents);
        cmdClearBaskets = new RelayCommand(OnCommandClearBaskets);
        cmdCreateMAG = new RelayCommand(OnCommandCreateOrEditMAG);
        cmdRefreshThemesAndConst = new RelayCommand(OnCmdRefreshThemesAndConst);

        ConstituentsDef = new Dictionary<string, ConstituentItem>();

        ConstituentList = new ObservableCollection<ConstituentItem>();

        EnabledMagDirection = new List<string>();
        EnabledMagDirection.Add("Bullish");
        EnabledMagDirection.Add("Bearish");
        SelectedMagDirection = EnabledMagDirection[0];

        // Theme names are requested from the broker only while the shared ThemeStore list is
        // empty, so a list that is already filled is not fetched again here.
        if (ThemeStore.EnabledMagNames.Count == 0)
            ReqBroker.GetAllMagDefinition(OnAllMagDefinitionEx);

        // ProdList starts empty; the Exchange setter fills it once an exchange is chosen.
        ProdList = new List<string>();
    }

    /// <summary>
    /// Each command property below raises a change notification only when a different instance is
    /// assigned; the constructor wires all four.
    /// </summary>
    public RelayCommand cmdAddConstituent
    {
        get { return _cmdAddConstituent; }
        set
        {
            if (object.Equals(_cmdAddConstituent, value)) { return; }

            _cmdAddConstituent = value;
            OnPropertyChanged(nameof(cmdAddConstituent));
        }
    }

    public RelayCommand cmdClearBaskets
    {
        get { return _cmdClearBaskets; }
        set
        {
            if (object.Equals(_cmdClearBaskets, value)) { return; }

            _cmdClearBaskets = value;
            OnPropertyChanged(nameof(cmdClearBaskets));
        }
    }

    public RelayCommand cmdCreateMAG
    {
        get { return _cmdCreateMAG; }
        set
        {
            if (object.Equals(_cmdCreateMAG, value)) { return; }

            _cmdCreateMAG = value;
            OnPropertyChanged(nameof(cmdCreateMAG));
        }
    }
    public RelayCommand cmdRefreshThemesAndConst
    {
        get { return _cmdRefreshThemesAndConst; }
        set
        {
            if (object.Equals(_cmdRefreshThemesAndConst, value)) { return; }

            _cmdRefreshThemesAndConst = value;
            OnPropertyChanged(nameof(cmdRefreshThemesAndConst));
        }
    }

    /// <summary>
    /// Holds one of the EnabledMagDirection strings. Each new row copies it, and request building
    /// maps "Bullish" to 0 and any other value to 1.
    /// </summary>
    public string SelectedMagDirection
    {
        get { return selectedMagDirection; }
        set
        {
            if (string.Equals(selectedMagDirection, value, StringComparison.Ordinal)) { return; }

            selectedMagDirection = value;
            OnPropertyChanged(nameof(SelectedMagDirection));
        }
    }

    public ObservableCollection<ConstituentItem> ConstituentList
    {
        get { return constituentList; }
        set
        {
            if (object.Equals(constituentList, value)) { return; }

            constituentList = value;
            OnPropertyChanged(nameof(ConstituentList));
        }
    }

    public string MagName
    {
        get { return magName; }
        set
        {
            if (string.Equals(magName, value, StringComparison.Ordinal)) { return; }

            magName = value;
            OnPropertyChanged(nameof(MagName));
        }
    }

    public string MagDescription
    {
        get { return magDescription; }
        set
        {
            if (string.Equals(magDescription, value, StringComparison.Ordinal)) { return; }

            magDescription = value;
            OnPropertyChanged(nameof(MagDescription));
        }
    }

    public List<string> EnabledMagType
    {
        get { return enabledMagType; }
        set
        {
            if (object.Equals(enabledMagType, value)) { return; }

            enabledMagType = value;
            OnPropertyChanged(nameof(EnabledMagType));
        }
    }

    public List<string> EnabledExch
    {
        get { return enabledExch; }
        set
        {
            if (object.Equals(enabledExch, value)) { return; }

            enabledExch = value;
            OnPropertyChanged(nameof(EnabledExch));
        }
    }

    public List<string> ProdList
    {
        get { return prodList; }
        set
        {
            if (object.Equals(prodList, value)) { return; }

            prodList = value;
            OnPropertyChanged(nameof(ProdList));
        }
    }

    public string SelectedProduct
    {
        get { return selectedProduct; }
        set
        {
            if (string.Equals(selectedProduct, value, StringComparison.Ordinal)) { return; }

            selectedProduct = value;
            OnPropertyChanged(nameof(SelectedProduct));
        }
    }

    public List<string> EnabledMagDirection
    {
        get { return enabledMagDirection; }
        set
        {
            if (object.Equals(enabledMagDirection, value)) { return; }

            enabledMagDirection = value;
            OnPropertyChanged(nameof(EnabledMagDirection));
        }
    }

    public string SelectedMagType
    {
        get { return selectedMagType; }
        set
        {
            if (string.Equals(selectedMagType, value, StringComparison.Ordinal)) { return; }

            selectedMagType = value;
            OnPropertyChanged(nameof(SelectedMagType));
        }
    }
    /// <summary>
    /// Ignores null and unchanged values. A new exchange reloads ProdList with that exchange's
    /// regular-mode product types and preselects the first one. Any exception from that lookup is
    /// swallowed: the exchange stays set and the notification has already been raised, but ProdList
    /// keeps its earlier contents.
    /// </summary>
    public string Exchange
    {
        get { return exchange; }
        set
        {
            if (string.Equals(exchange, value, StringComparison.Ordinal)) { return; }
            if (value == null) { return; }
            try
            {
                exchange = value;
                OnPropertyChanged(nameof(Exchange));



                ProdList = NorenStores.userData.GetProductTypes(exchange, UFTConstants.OrderMode.Regular, true, false, false, string.Empty);
                if (ProdList.Count > 0)
                {
                    SelectedProduct = ProdList[0];
                }
            }
            catch
            {

            }

        }
    }

    /// <summary>
    /// Percent weightage typed for the constituent being added. AddConstituents copies it into the
    /// row, and ValidateAddReq rejects zero or negative values.
    /// </summary>
    public double Weightage
    {
        get { return weightage; }
        set
        {
            if (weightage == value) { return; }

            weightage = value;
            OnPropertyChanged(nameof(Weightage));
        }
    }
    /// <summary>
    /// Exposes StartPrec under another name; ValidateReq uses it as the highest allowed total of
    /// percent weightages.
    /// </summary>
    public long ActualWeightagePrec
    {
        get { return StartPrec; }
        set
        {
            if (StartPrec == value) { return; }

            StartPrec = value;
            OnPropertyChanged(nameof(ActualWeightagePrec));
        }
    }

    /// <summary>
    /// Exposes EndPrec. It is set from a loaded theme's precision and sent as WeightagePrecision
    /// when modifying.
    /// </summary>
    public long WeightageResp
    {
        get { return EndPrec; }
        set
        {
            if (EndPrec == value) { return; }

            EndPrec = value;
            OnPropertyChanged(nameof(WeightageResp));
        }
    }

    public string TradingSymbol
    {
        get { return tradingSymbol; }
        set
        {
            if (string.Equals(tradingSymbol, value, StringComparison.Ordinal)) { return; }

            tradingSymbol = value;
            OnPropertyChanged(nameof(TradingSymbol));
        }
    }

    public UFT_Stores.MarketWatchItem CurrentScrip
    {
        get { return currentScrip; }
        set
        {
            if (object.Equals(currentScrip, value)) { return; }

            currentScrip = value;
            OnPropertyChanged(nameof(CurrentScrip));
        }
    }

    /// <summary>
    /// Copied from the picked scrip by SetSearchCotrtol, and emptied when the scrip has no info.
    /// </summary>
    public string Token
    {
        get { return thtoken; }
        set
        {
            if (string.Equals(thtoken, value, StringComparison.Ordinal)) { return; }

            thtoken = value;
            OnPropertyChanged(nameof(Token));
        }
    }

    /// <summary>
    /// Visibility flags set per mode by SetTHMActionType. Add mode shows the free-text name; the
    /// other modes show the theme picker control instead.
    /// </summary>
    public Visibility ShowThemeBasketText
    {
        get { return showThemeBasketText; }
        set
        {
            if (showThemeBasketText == value) { return; }

            showThemeBasketText = value;
            OnPropertyChanged(nameof(ShowThemeBasketText));
        }
    }

    public Visibility ShowThemeBasketCtrl
    {
        get { return showThemeBasketCtrl; }
        set
        {
            if (showThemeBasketCtrl == value) { return; }

            showThemeBasketCtrl = value;
            OnPropertyChanged(nameof(ShowThemeBasketCtrl));
        }
    }

    public Visibility ShowDefButton
    {
        get { return showDefButton; }
        set
        {
            if (showDefButton == value) { return; }

            showDefButton = value;
            OnPropertyChanged(nameof(ShowDefButton));
        }
    }

    public Visibility ShowAddBasket
    {
        get { return showAddBasket; }
        set
        {
            if (showAddBasket == value) { return; }

            showAddBasket = value;
            OnPropertyChanged(nameof(ShowAddBasket));
        }
    }


    public Visibility ShowModBasket
    {
        get { return showModBasket; }
        set
        {
            if (showModBasket == value) { return; }

            showModBasket = value;
            OnPropertyChanged(nameof(ShowModBasket));
        }
    }


    public Visibility ShowViewBasket
    {
        get { return showViewBasket; }
        set
        {
            if (showViewBasket == value) { return; }

            showViewBasket = value;
            OnPropertyChanged(nameof(ShowViewBasket));
        }
    }

    public Visibility ShowDeleteBasket
    {
        get { return showDeleteBasket; }
        set
        {
            if (showDeleteBasket == value) { return; }

            showDeleteBasket = value;
            OnPropertyChanged(nameof(ShowDeleteBasket));
        }
    }

    /// <summary>
    /// Mode flags set by SetTHMActionType. ValidateReq reads ChkStateAdd to choose which name
    /// checks run, and ChkStateMod to decide whether an over-limit total triggers a reload.
    /// </summary>
    public bool ChkStateAdd
    {
        get { return chkStateAdd; }
        set
        {
            if (chkStateAdd == value) { return; }

            chkStateAdd = value;
            OnPropertyChanged(nameof(ChkStateAdd));
        }
    }

    public bool ChkStateMod
    {
        get { return chkStateMod; }
        set
        {
            if (chkStateMod == value) { return; }

            chkStateMod = value;
            OnPropertyChanged(nameof(ChkStateMod));
        }
    }

    public bool ChkStateView
    {
        get { return chkStateView; }
        set
        {
            if (chkStateView == value) { return; }

            chkStateView = value;
            OnPropertyChanged(nameof(ChkStateView));
        }
    }

    public bool ChkStateDelete
    {
        get { return chkStateDelete; }
        set
        {
            if (chkStateDelete == value) { return; }

            chkStateDelete = value;
            OnPropertyChanged(nameof(ChkStateDelete));
        }
    }
    public string WinTittle
    {
        get { return winTittle; }
        set
        {
            if (string.Equals(winTittle, value, StringComparison.Ordinal)) { return; }

            winTittle = value;
            OnPropertyChanged(nameof(WinTittle));
        }
    }

    public string BtnText
    {
        get { return btnText; }
        set
        {
            if (string.Equals(btnText, value, StringComparison.Ordinal)) { return; }

            btnText = value;
            OnPropertyChanged(nameof(BtnText));
        }
    }

    /// <summary>
    /// Off in add mode and on in the other listed modes, as set by SetTHMActionType.
    /// </summary>
    public bool IsRefreshBtnEnabled
    {
        get { return isRefreshBtnEnabled; }
        set
        {
            if (isRefreshBtnEnabled == value) { return; }

            isRefreshBtnEnabled = value;
            OnPropertyChanged(nameof(IsRefreshBtnEnabled));
        }
    }

    /// <summary>
    /// Running sum of percent weightages. ValidateReq and AddConstituents recompute it from the
    /// rows, and RemoveConstituents subtracts from it.
    /// </summary>
    public double TotalWeightage
    {
        get { return totalWeightage; }
        set
        {
            if (totalWeightage == value) { return; }

            totalWeightage = value;
            OnPropertyChanged(nameof(TotalWeightage));
        }
    }
    public string SelectedThemeName
    {
        get { return selectedThemeName; }
        set
        {
            if (string.Equals(selectedThemeName, value, StringComparison.Ordinal)) { return; }

            selectedThemeName = value;
            OnPropertyChanged(nameof(SelectedThemeName));
        }
    }

    /// <summary>
    /// Returns the shared ThemeStore collection itself, so item changes made through the store show
    /// up in bindings. It has no setter and raises no notification of its own.
    /// </summary>
    public ObservableCollection<string> EnabledMagNames
    {
        get { return ThemeStore.EnabledMagNames; }
    }

    public ConstituentItem SelectedItem
    {
        get { return selectedItem; }
        set
        {
            if (object.Equals(selectedItem, value)) { return; }

            selectedItem = value;
            OnPropertyChanged(nameof(SelectedItem));
        }
    }

    /// <summary>
    /// True only for the add and modify modes, so rows cannot be added while viewing or deleting.
    /// </summary>
    public bool IsAddScripEnabled
    {
        get { return isAddScripEnabled; }
        set
        {
            if (isAddScripEnabled == value) { return; }

            isAddScripEnabled = value;
            OnPropertyChanged(nameof(IsAddScripEnabled));
        }
    }

    public IconChar AddButtonicon
    {
        get { return addButtonicon; }
        set
        {
            if (addButtonicon == value) { return; }

            addButtonicon = value;
            OnPropertyChanged(nameof(AddButtonicon));
        }
    }


    #region Supporting Methods
    /// <summary>
    /// Asks the broker for all definitions again, then has the theme store reload its data. The
    /// broker's reply arrives later through OnAllMagDefinitionEx.
    /// </summary>
    public void RefreshConstituents()
    {
        ReqBroker.GetAllMagDefinition(OnAllMagDefinitionEx);
        NorenStores.themeStore.getMagDefOnClick();
    }
    private void OnCommandAddConstituents()
    {
        AddConstituents();
    }

    private void OnCommandClearBaskets()
    {
        ClearAllConstituents();
    }

    private void OnCommandCreateOrEditMAG()
    {
        CreateOrEditMag();
    }

    private void OnCmdRefreshThemesAndConst()
    {
        RefreshConstituents();
    }

    /// <summary>
    /// Routes the submit button by THMAction; in view mode or any other unlisted mode it does
    /// nothing.
    /// </summary>
    public void CreateOrEditMag()
    {
        if (THMAction == UFTConstants.THM_Action.AddMag)
            CreateMag();
        else if (THMAction == UFTConstants.THM_Action.ModMag)
            ModifyMag();
        else if (THMAction == UFTConstants.THM_Action.DeleteMag)
            DeleteReqMag();
    }

    /// <summary>
    /// Asks the user to confirm first, and Cancel leaves everything untouched. The delete request
    /// carries only the theme name. The rows and lookup are cleared later by DeleteMagResponseEx
    /// once the broker answers.
    /// </summary>
    public void DeleteReqMag()
    {
        MsgBoxResult result = (MsgBoxResult)UFT_Helper.ShowMessageBox(App.MainWindow, DefMessages.DM_39_DLT_MGT,
            DefMessages.DM_113_DLT_MGT_CONFIRM + SelectedThemeName + DefMessages.DM_104_QESTM, MsgBoxButtons.OKCancel, IconType.Question, true, string.Empty);

        if (result != MsgBoxResult.btn_OK) { return; }

        MagDefinition rqst = new MagDefinition();
        rqst.MagName = SelectedThemeName;

        ReqBroker.SendMAgDefinitionDeleteReq(DeleteMagResponseEx, rqst);
    }

    /// <summary>
    /// Runs ValidateReq first and stops if it fails. Builds the request with a fixed precision of
    /// 10000, so a 25 percent weightage becomes 25 * 10000 / 100 = 2500. MagType is 1 for "Group"
    /// and 0 for anything else. The window is closed right after the send, before any response
    /// arrives.
    /// </summary>
    public void CreateMag()
    {
        if (ValidateReq() == false) { return; }

        MagDefinition rqst = new MagDefinition();
        rqst.MagDesc = MagDescription;
        if (SelectedMagType == "Group")
        {
            rqst.MagType = 1;
        }
        else
        {
            rqst.MagType = 0;
        }

        // The definition is sent under the logged-in user's id.
        rqst.MagUserId = NorenStores.userData.LoggedInUser;
        rqst.WeightagePrecision = 10000;

        foreach (ConstituentItem Constituent in ConstituentList)
        {


            MagConstituent rqstCons = new MagConstituent();
            // Scrip id joins exchange and token with "|"; for example, exchange X and token 7 give
            // "X|7".
            rqstCons.ScripId = Constituent.Exchange + "|" + Constituent.Token;
            rqstCons.TradingSymbol = Constituent.TrdSym;
            rqstCons.ExchSeg = Constituent.Exchange;
            rqstCons.Token = Constituent.Token;
            // The scaled product can be fractional, such as 12.345 percent giving 1234.5. It is
            // turned into a string and read back as a long by UFT_Convertor.GetLongValue, so that
            // parse decides what happens to the fraction.
            rqstCons.Weightage =(long) UFT_Convertor.GetLongValue((Constituent.Weightage *
                rqst.WeightagePrecision / 100.0).ToString());
            // The product name is sent in its short form.
            rqstCons.Product = ExchProd_Data.ConvertProduct(Constituent.Product, UFTDataForm.Short);
            if (Constituent.direction == "Bullish")
            {
                rqstCons.Direction = 0;
            }
            else
            {
                rqstCons.Direction = 1;
            }
            rqst.Constituents.Add(rqstCons);
        }

        // When reached through CreateOrEditMag this takes the add branch, using MagName. In a mode
        // other than add or modify nothing is sent, but the window still closes below.
        if (THMAction == UFTConstants.THM_Action.AddMag)
        {
            rqst.MagName = MagName;
            ReqBroker.SendMAgDefinitionUpdateReq(MagAddReqTag, OnMagDefinitionAddResponseEx, rqst);
        }
        else if (THMAction == UFTConstants.THM_Action.ModMag)
        {
            rqst.MagName = SelectedThemeName;
            ReqBroker.SendMAgDefinitionUpdateReq(MagModReqTag, OnMagDefinitionModifyResponseEx, rqst);
        }

        _win.Close();
    }

    /// <summary>
    /// Builds the same request as CreateMag, except that WeightagePrecision comes from
    /// WeightageResp, the precision loaded from the selected theme. With a precision of 100, a 25
    /// percent row is sent as 25 * 100 / 100 = 25. After sending, it closes the window and calls
    /// RefreshConstituents to pull definitions from the broker again.
    /// </summary>
    public void ModifyMag()
    {
        if (ValidateReq() == false) { return; }

        MagDefinition rqst = new MagDefinition();
        rqst.MagDesc = MagDescription;
        if (SelectedMagType == "Group")
        {
            rqst.MagType = 1;
        }
        else
        {
            rqst.MagType = 0;
        }

        rqst.MagUserId = NorenStores.userData.LoggedInUser;
        rqst.WeightagePrecision = WeightageResp;

        foreach (ConstituentItem Constituent in ConstituentList)
        {


            MagConstituent rqstCons = new MagConstituent();
            rqstCons.ScripId = Constituent.Exchange + "|" + Constituent.Token;
            rqstCons.TradingSymbol = Constituent.TrdSym;
            rqstCons.ExchSeg = Constituent.Exchange;
            rqstCons.Token = Constituent.Token;
            rqstCons.Weightage = (long)UFT_Convertor.GetLongValue((Constituent.Weightage *
                rqst.WeightagePrecision / 100.0).ToString());
            rqstCons.Product = ExchProd_Data.ConvertProduct(Constituent.Product, UFTDataForm.Short);
            if (Constituent.direction == "Bullish")
            {
                rqstCons.Direction = 0;
            }
            else
            {
                rqstCons.Direction = 1;
            }
            rqst.Constituents.Add(rqstCons);
        }


        if (THMAction == UFTConstants.THM_Action.AddMag)
        {
            rqst.MagName = MagName;
            ReqBroker.SendMAgDefinitionUpdateReq(MagAddReqTag, OnMagDefinitionAddResponseEx, rqst);
        }
        else if (THMAction == UFTConstants.THM_Action.ModMag)
        {
            // In modify mode the request names the theme picked in the selector, not the free-text
            // name.
            rqst.MagName = SelectedThemeName;
            ReqBroker.SendMAgDefinitionUpdateReq(MagModReqTag, OnMagDefinitionModifyResponseEx, rqst);
        }

        _win.Close();
        RefreshConstituents();
    }

    /// <summary>
    /// Resets TotalWeightage and returns false at the first failed check, after showing a message.
    /// In add mode the name must not already be in EnabledMagNames and must not be empty; in other
    /// modes a theme must be selected. A type and at least one row are then required. Weightages
    /// are summed row by row against ActualWeightagePrec. For example, rows of 40, 35 and 30 reach
    /// 40, 75 and then 105, which fails at the third row when the ceiling is 100.
    /// </summary>
    public bool ValidateReq()
    {
        TotalWeightage = 0;

        if (ChkStateAdd == true)
        {
            // The existing-name check runs before the empty-name check.
            if (EnabledMagNames.Contains(MagName))
            {
                UFT_Helper.ShowMessageBox(_win, DefMessages.DM_23_MGT_DEF_MSGBOX, "Theme " + MagName + " Already exists", IconType.Information);
                return false;
            }

            if (string.IsNullOrEmpty(MagName))
            {
                UFT_Helper.ShowMessageBox(_win, DefMessages.DM_23_MGT_DEF_MSGBOX, DefMessages.DM_114_ENTER_MGT_NAME, IconType.Information);
                return false;
            }
        }
        else
        {
            if (string.IsNullOrEmpty(SelectedThemeName))
            {
                UFT_Helper.ShowMessageBox(_win, DefMessages.DM_23_MGT_DEF_MSGBOX, DefMessages.DM_115_SELECT_MGT_NAME, IconType.Information);
                return false;
            }
        }

        if (string.IsNullOrEmpty(SelectedMagType))
        {
            UFT_Helper.ShowMessageBox(_win, DefMessages.DM_23_MGT_DEF_MSGBOX, DefMessages.DM_112_SELECT_MGT_TYPE, IconType.Information);
            return false;
        }
        if (ConstituentList.Count == 0)
        {
            UFT_Helper.ShowMessageBox(_win, DefMessages.DM_25_MGT_DEF_HELP, DefMessages.DM_109_AT_LEAST_ONE_CONS, IconType.Information);
            return false;
        }

        // The total is checked after each row is added, so the first row that crosses the ceiling
        // stops the loop.
        foreach (ConstituentItem Cons in ConstituentList)
        {
            TotalWeightage = TotalWeightage + Cons.Weightage;
            if (TotalWeightage > this.ActualWeightagePrec)
            {
                UFT_Helper.ShowMessageBox(_win, DefMessages.DM_119_WritHereInTotalWeightageBlock, DefMessages.DM_124_Weightage_Should_Not_Exceed + ActualWeightagePrec.ToString(), IconType.Warning);
                TotalWeightage = TotalWeightage - Weightage;

                // In modify mode, a failed total also asks the store to update the selected theme.
                // It then schedules RefreshConstAndWeightaegDetails through
                // RunOnStaThreadWhenReady with 100, which resets the form and reloads the theme's
                // saved rows.
                if (ChkStateMod == true)
                {
                    NorenStores.themeStore.updateMag(SelectedThemeName);
                    UFT_Helper.RunOnStaThreadWhenReady(100, RefreshConstAndWeightaegDetails);
                }
                return false;
            }
        }



        return true;
    }

    /// <summary>
    /// Does nothing when no row is selected. The key uses MagName in add mode and SelectedThemeName
    /// in modify mode; in any other mode it stays empty. Only when the key is found does the row
    /// leave both ConstituentList and ConstituentsDef, with its weightage subtracted from
    /// TotalWeightage.
    /// </summary>
    public void RemoveConstituents()
    {
        if (SelectedItem == null)
            return;
        string ThmToken = string.Empty;
        if (THMAction == UFTConstants.THM_Action.AddMag)
            ThmToken = MagName + "|" + SelectedItem.Exchange + "|" + SelectedItem.Token;
        else if (THMAction == UFTConstants.THM_Action.ModMag)
            ThmToken = SelectedThemeName + "|" + SelectedItem.Exchange + "|" + SelectedItem.Token;

        if (ConstituentsDef.ContainsKey(ThmToken))
        {
            TotalWeightage = TotalWeightage - SelectedItem.Weightage;
            ConstituentsDef.Remove(ThmToken);
            ConstituentList.Remove(SelectedItem);
        }
    }

    /// <summary>
    /// Runs ValidateAddReq, then sums the current rows into TotalWeightage. The key joins the
    /// mode's theme name with the picked scrip's exchange and token. An existing key updates that
    /// row in place from the form fields and puts it back in the list only if it is missing. A new
    /// key creates a row that enters the list and the lookup only if the total stays within 100;
    /// for example, rows summing 70 plus a weightage of 40 give 110, so a warning is shown and
    /// nothing is added.
    /// </summary>
    public void AddConstituents()
    {
        ScripData info = null;
        ConstituentItem ConstituentsItem = null;
        string token = string.Empty;
        TotalWeightage = 0;

        if (ValidateAddReq())
        {
            info = _win.ScripNameTextBox.GetSelectedItem().ScripInfo;
            foreach (ConstituentItem cons in ConstituentList)
            {
                TotalWeightage = TotalWeightage + cons.Weightage;
            }


            if (THMAction == UFTConstants.THM_Action.AddMag)
                token = this.MagName + "|" + info.Exchange + "|" + info.Token;
            else if (THMAction == UFTConstants.THM_Action.ModMag)
                token = this.SelectedThemeName + "|" + info.Exchange + "|" + info.Token;

            if (info != null)
            {
                if (ConstituentsDef.ContainsKey(token))
                {
                    ConstituentsItem = ConstituentsDef[token];
                    // The row's exchange comes from the Exchange property, while the key above
                    // uses the exchange in the picked scrip's info.
                    ConstituentsItem.Exchange = Exchange;
                    ConstituentsItem.TrdSym = info.TradingSymbol;
                    ConstituentsItem.Token = info.Token;
                    ConstituentsItem.Weightage = Weightage;
                    ConstituentsItem.Product = SelectedProduct;
                    ConstituentsItem.direction = SelectedMagDirection;
                    // A row already in the list is updated in place, and this total check is
                    // skipped for it.
                    if (ConstituentList.Contains(ConstituentsItem) == false)
                    {
                        ConstituentList.Add(ConstituentsItem);
                        TotalWeightage = TotalWeightage + Weightage;
                        if(TotalWeightage > 100)
                        {
                            UFT_Helper.ShowMessageBox(_win, DefMessages.DM_119_WritHereInTotalWeightageBlock, DefMessages.DM_120_Weightage_Total_exceeds, IconType.Warning);
                            TotalWeightage = TotalWeightage - Weightage;
                            return;
                        }
                    }
                }
                else
                {
                    ConstituentsItem = new ConstituentItem();
                    ConstituentsItem.Exchange = Exchange;
                    ConstituentsItem.TrdSym = info.TradingSymbol;
                    ConstituentsItem.Token = info.Token;
                    ConstituentsItem.Weightage = Weightage;
                    ConstituentsItem.Product = SelectedProduct;
                    ConstituentsItem.direction = SelectedMagDirection;

                    TotalWeightage = TotalWeightage + Weightage;
                    if (TotalWeightage > 100)
                    {
                        UFT_Helper.ShowMessageBox(_win, DefMessages.DM_119_WritHereInTotalWeightageBlock, DefMessages.DM_120_Weightage_Total_exceeds, IconType.Warning);
                        TotalWeightage = TotalWeightage - Weightage;
                        return;
                    }

                    ConstituentList.Add(ConstituentsItem);
                    ConstituentsDef.Add(token, ConstituentsItem);
                }
            }
        }
        // Reached when validation fails and after a row is added or updated, but not after the
        // over-100 returns above, which leave the label as it was.
        _win.lbl_Msg.Text = DefMessages.DM_125_ENTER_UFT_SCRIP_IN_SEARCH;
    }
    #endregion

    #region External Methods
    /// <summary>
    /// The definition type picked with the window's radio buttons; buy and sell also set the
    /// direction (bullish, bearish).
    /// </summary>
    public UFTConstants.Direction MagDefType { get; private set; }

    /// <summary>
    /// The account picked in the window for the definition.
    /// </summary>
    public string Account { get; private set; } = string.Empty;

    /// <summary>
    /// BUY selects the first direction choice and SELL the second, each only if the list is long
    /// enough; any other value only records MagDefType.
    /// </summary>
    public void SetDirection(UFTConstants.Direction direction)
    {
        MagDefType = direction;
        if (direction == UFTConstants.Direction.BUY && EnabledMagDirection.Count > 0)
            SelectedMagDirection = EnabledMagDirection[0];
        else if (direction == UFTConstants.Direction.SELL && EnabledMagDirection.Count > 1)
            SelectedMagDirection = EnabledMagDirection[1];
    }

    /// <summary>
    /// A null account is stored as an empty string.
    /// </summary>
    public void SetAccount(string account)
    {
        Account = account ?? string.Empty;
    }

    /// <summary>
    /// A constituent can be added when a scrip is picked in the search and its weightage is above 0.
    /// </summary>
    private bool ValidateAddReq()
    {
        // The null-conditional chain makes a missing window, a missing selection or a selection
        // without scrip info all fail this check. The message box is then given _win, which may be
        // null.
        if (_win?.ScripNameTextBox.GetSelectedItem()?.ScripInfo == null)
        {
            UFT_Helper.ShowMessageBox(_win, DefMessages.DM_23_MGT_DEF_MSGBOX, DefMessages.DM_125_ENTER_UFT_SCRIP_IN_SEARCH, IconType.Information);
            return false;
        }
        // A zero or negative weightage shows the same warning text as an over-limit total, with
        // ActualWeightagePrec appended.
        if (Weightage <= 0)
        {
            UFT_Helper.ShowMessageBox(_win, DefMessages.DM_119_WritHereInTotalWeightageBlock, DefMessages.DM_124_Weightage_Should_Not_Exceed + ActualWeightagePrec.ToString(), IconType.Warning);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Call this before ResetDefaultValues, AddConstituents, ClearAllConstituents,
    /// OnSelectConstituent, and SetTHMActionType for any mode but add, since all of them read
    /// window controls.
    /// </summary>
    public void SetWindow(CreateMagDefWin CreateMagDefWin)
    {
        _win = CreateMagDefWin;
    }

    /// <summary>
    /// Order matters here. Setting Exchange first reloads ProdList for that exchange, so the
    /// product picked next comes from the new list. Names, weightages and both row stores are then
    /// cleared, and the precision ceiling goes back to 100. SelectedThemeName is left as it was.
    /// The window is needed for the label and the focus call at the end.
    /// </summary>
    public void ResetDefaultValues()
    {
        if (EnabledMagType.Count > 0)
        {
            SelectedMagType = EnabledMagType[0];
        }

        // If the first exchange is already selected, the setter returns early and ProdList is not
        // reloaded.
        if (EnabledExch.Count > 0)
        {
            Exchange = EnabledExch[0];
        }

        if (ProdList.Count > 0)
        {
            SelectedProduct = ProdList[0];
        }

        if (EnabledMagDirection.Count > 0)
        {
            SelectedMagDirection = EnabledMagDirection[0];
        }

        MagName = string.Empty;
        MagDescription = string.Empty;
        Weightage = 0;
        TotalWeightage = 0;
        ActualWeightagePrec = 100;

        if (ConstituentList.Count > 0)
        { ConstituentList.Clear(); }
        ConstituentsDef.Clear();
        _win.lbl_Msg.Text = DefMessages.DM_125_ENTER_UFT_SCRIP_IN_SEARCH;

        _win.ScripNameTextBox.AltFocus();

    }


    /// <summary>
    /// Asks for confirmation only when rows exist; on OK both the list and the lookup are emptied.
    /// TotalWeightage is not changed here. The label is reset in every case.
    /// </summary>
    public void ClearAllConstituents()
    {
        if (ConstituentList.Count > 0)
        {
            if ((MsgBoxResult)UFT_Helper.ShowMessageBox(_win, DefMessages.DM_39_DLT_MGT, DefMessages.DM_107_MGT_CONST_DELETE, MsgBoxButtons.OKCancel, IconType.Question, true, string.Empty) == MsgBoxResult.btn_OK)
            {
                ConstituentList.Clear();
                if (ConstituentsDef.Count > 0)
                {
                    ConstituentsDef.Clear();
                }
            }
        }
        _win.lbl_Msg.Text = DefMessages.DM_125_ENTER_UFT_SCRIP_IN_SEARCH;
    }

    /// <summary>
    /// Clears CurrentScrip first, so a search with no selection leaves no earlier scrip behind;
    /// otherwise the selection goes to SetSearchCotrtol.
    /// </summary>
    public void OnSearchScripOfSeWIn()
    {
        if (_win != null)
        {
            CurrentScrip = null;
            UFT_Stores.MarketWatchItem scrip = _win.ScripNameTextBox.GetSelectedItem();
            if (scrip != null)
            {
                SetSearchCotrtol(scrip);
            }
        }
    }

    /// <summary>
    /// Token follows the scrip only when the scrip carries scrip info; otherwise Token is emptied.
    /// </summary>
    public void SetSearchCotrtol(UFT_Stores.MarketWatchItem Scrip)
    {
        CurrentScrip = Scrip;

        if (CurrentScrip != null && CurrentScrip.ScripInfo != null)
        {
            Token = Scrip.Token;
        }
        else
        {
            Token = string.Empty;
        }
    }
    /// <summary>
    /// THMAction is stored before the switch, so an unlisted mode still changes it but leaves the
    /// window state alone. The cases set the title, the button text (view mode keeps the earlier
    /// text), which name control shows, and the flags that ValidateReq reads. ChkStateView is set
    /// only by view mode and is not cleared by the others. Every mode except add writes to
    /// _win.txt_MagName, so the window must be set first.
    /// </summary>
    public void SetTHMActionType(UFTConstants.THM_Action Type)
    {
        THMAction = Type;
        switch (Type)
        {
            default:
                return;
            case UFTConstants.THM_Action.AddMag:
                {
                    WinTittle = "Create Theme";
                    BtnText = "Create";
                    ShowThemeBasketText = Visibility.Visible;
                    ShowThemeBasketCtrl = Visibility.Collapsed;
                    ShowDefButton = Visibility.Visible;
                    ChkStateAdd = true;
                    ChkStateMod = false;
                    IsRefreshBtnEnabled = false;
                    ChkStateDelete = false;
                    IsAddScripEnabled = true;
                    AddButtonicon = IconChar.SquarePlus;
                    break;
                }
            case UFTConstants.THM_Action.ModMag:
                {
                    WinTittle = "Modify Theme";
                    BtnText = "Modify";
                    ShowThemeBasketText = Visibility.Collapsed;
                    ShowThemeBasketCtrl = Visibility.Visible;
                    ShowDefButton = Visibility.Visible;
                    ChkStateAdd = false;
                    ChkStateMod = true;
                    IsRefreshBtnEnabled = true;
                    _win.txt_MagName.Text = string.Empty;
                    ChkStateDelete = false;
                    IsAddScripEnabled = true;
                    AddButtonicon = IconChar.ArrowRightArrowLeft;

                    break;
                }
            case UFTConstants.THM_Action.ViewMag:
                {
                    WinTittle = "View Theme";
                    ShowThemeBasketText = Visibility.Collapsed;
                    ShowThemeBasketCtrl = Visibility.Visible;
                    ShowDefButton = Visibility.Collapsed;
                    ChkStateAdd = false;
                    ChkStateMod = false;
                    IsRefreshBtnEnabled = true;
                    ChkStateDelete = false;
                    _win.txt_MagName.Text = string.Empty;
                    ChkStateView = true;
                    IsRefreshBtnEnabled = true;
                    IsAddScripEnabled = false;
                    AddButtonicon = IconChar.StreetView;

                    break;
                }
            case UFTConstants.THM_Action.DeleteMag:
                {
                    WinTittle = "Delete Theme";
                    BtnText = "Delete";
                    ShowThemeBasketText = Visibility.Collapsed;
                    ShowThemeBasketCtrl = Visibility.Visible;
                    ShowDefButton = Visibility.Visible;
                    ChkStateAdd = false;
                    ChkStateMod = false;
                    IsRefreshBtnEnabled = true;
                    _win.txt_MagName.Text = string.Empty;
                    ChkStateDelete = true;
                    IsAddScripEnabled = false;
                    AddButtonicon = IconChar.Xmark;     
                    
                    break;

                }

        }
    }

    /// <summary>
    /// Does nothing if the store returns no data for the name. Otherwise it copies the description,
    /// type and precision, and replaces ConstituentList with a new collection of the theme's rows,
    /// which raises a change notification for the binding. Missing keys are added to
    /// ConstituentsDef, while keys already there keep their older rows.
    /// RefreshConstAndWeightaegDetails calls ResetDefaultValues first, which empties the lookup.
    /// </summary>
    public void OnSelectTheme(string thmname)
    {
        UFT_Stores.ThemeItem magDef = NorenStores.themeStore.themeSpecificPropGridData(thmname);
        if (magDef != null)
        {
            MagDescription = magDef.MagDescription;
            SelectedMagType = magDef.MagType;
            WeightageResp = magDef.WeightagePrec;
            ConstituentList = new ObservableCollection<ConstituentItem>(magDef.OrderItem);
            foreach (ConstituentItem conItem in ConstituentList)
            {
                string token = thmname + "|" + conItem.Exchange + "|" + conItem.Token;
                if (!ConstituentsDef.ContainsKey(token))
                {
                    ConstituentsDef.Add(token, conItem);
                }
            }
        }
    }
    /// <summary>
    /// Fills the form from a broker definition, mapping type 1 to "Group" and any other value to
    /// "Constituent". Rows are appended to the current ConstituentList, and TotalWeightage is not
    /// reset, so both start from what is already loaded. The running total is checked against the
    /// definition's own WeightagePrecision in scaled units; for example, 6000 plus 5000 exceeds
    /// 10000, so it warns and stops while keeping the rows added before.
    /// </summary>
    public void OnMagDefChanged(OmsProtos.MagDefinition magDef)
    {
        ConstituentItem ConstituentsItem = null;

        this.MagDescription = magDef.MagDesc;
        if (magDef.MagType == 1) { this.SelectedMagType = "Group"; }
        else { this.SelectedMagType = "Constituent"; }

        foreach (OmsProtos.MagConstituent Constituent in magDef.Constituents)
        {
            string token = magDef.MagName + "|" + Constituent.ExchSeg + "|" + Constituent.Token;

            ConstituentsItem = new ConstituentItem();
            ConstituentsItem.Exchange = Constituent.ExchSeg;
            ConstituentsItem.TrdSym = Constituent.TradingSymbol;
            ConstituentsItem.Token = Constituent.Token;
            ConstituentsItem.Weightage = Constituent.Weightage;
            TotalWeightage = TotalWeightage + Constituent.Weightage;

            if (TotalWeightage > magDef.WeightagePrecision)
            {
                UFT_Helper.ShowMessageBox(_win, DefMessages.DM_119_WritHereInTotalWeightageBlock, DefMessages.DM_124_Weightage_Should_Not_Exceed + magDef.WeightagePrecision.ToString(), IconType.Warning);
                TotalWeightage = TotalWeightage - Constituent.Weightage;
                return;
            }

            // The row joins the list even when its key already exists; in that case the lookup
            // keeps the earlier row.
            ConstituentList.Add(ConstituentsItem);

            if (!ConstituentsDef.ContainsKey(token))
            {
                ConstituentsDef.Add(token, ConstituentsItem);
            }
        }

    }

    /// <summary>
    /// Copies the selected row back into the form for editing. Exchange is set first, which reloads
    /// ProdList, so the row's product is picked from the rebuilt list. The scrip search box is
    /// pointed at the row's exchange and token.
    /// </summary>
    public void OnSelectConstituent()
    {
        if (SelectedItem == null)
            return;

        Exchange = SelectedItem.Exchange;
        _win.ScripNameTextBox.SetScrip(SelectedItem.Exchange, SelectedItem.Token, true);
        Weightage = SelectedItem.Weightage;
        SelectedProduct = SelectedItem.Product;
        _win.lbl_Msg.Text = "Modify";

    }
    #endregion External Methods

    #region RestApi Responses
    /// <summary>
    /// Runs its body synchronously on the UI thread. When bResult is true, it only checks the
    /// usertag for an error code, logs MagListRespMsg if that check returns true, and stops. The
    /// definition reaches the theme store only when bResult is false, and it is null if the
    /// response is not a MagDefinition.
    /// </summary>
    public void OnAllMagDefinitionEx(IExtensible ResponseObject, bool bResult, byte[] message, byte[] usertag)
    {
        Application.Current.Dispatcher.Invoke(() => {

            OmsProtos.MagDefinition? magDef = ResponseObject as OmsProtos.MagDefinition;
            if (bResult)
            {
                if (NorenUtils.CheckForErrCode(usertag, DefMessages.DM_35_RSP_RECIVE))
                {
                    UFT_Helper.ShowLogMessage(MagListRespMsg, string.Empty, LogMsgType.Info);
                }
                return;
            }

            NorenStores.themeStore.OnMagDefnResponse(magDef);
        });
    }

    /// <summary>
    /// Decodes the response message as ASCII to get the theme name for the log line; a null message
    /// leaves the name empty. Nothing is logged unless bResult is true and the usertag check
    /// returns true.
    /// </summary>
    private void OnMagDefinitionAddResponseEx(IExtensible ResponseObject, bool bResult, byte[] message, byte[] usertag)
    {
        Application.Current.Dispatcher.Invoke(() => {
            string msg = string.Empty;
            if (message != null)
            {
                msg = System.Text.Encoding.ASCII.GetString(message);
            }

            if (bResult)
            {
                if (NorenUtils.CheckForErrCode(usertag, DefMessages.DM_35_RSP_RECIVE))
                {
                    UFT_Helper.ShowLogMessage("Theme " + msg + DefMessages.DM_108_MGTADD_SUCC, string.Empty, LogMsgType.Info);
                }
            }
        });
    }

    /// <summary>
    /// The error check here reads the message bytes rather than the usertag, unlike the add and
    /// modify handlers.
    /// </summary>
    private void DeleteMagResponseEx(IExtensible ResponseObject, bool bResult, byte[] message, byte[] usertag)
    {
        Application.Current.Dispatcher.Invoke(() => {
            string msg = string.Empty;
            if (message != null)
            {
                msg = System.Text.Encoding.ASCII.GetString(message);
            }

            if (bResult)
            {
                if (NorenUtils.CheckForErrCode(message, DefMessages.DM_35_RSP_RECIVE))
                {
                    // On success, the decoded name is removed from the shared name list. Every key
                    // built from that name and a current row's exchange and token is then dropped
                    // from ConstituentsDef, and the rows are cleared.
                    ThemeStore.EnabledMagNames.Remove(msg);
                    foreach (ConstituentItem Cons in ConstituentList)
                    {
                        if (ConstituentsDef.ContainsKey(msg + "|" + Cons.Exchange + "|" + Cons.Token))
                        {
                            ConstituentsDef.Remove(msg + "|" + Cons.Exchange + "|" + Cons.Token);
                        }
                    }

                    if (ConstituentList.Count > 0)
                    {
                        ConstituentList.Clear();
                    }

                    UFT_Helper.ShowLogMessage("Theme " + msg + DefMessages.DM_105_DLT_SUCC, string.Empty, LogMsgType.Info);
                }
            }
        });
    }

    private void OnMAGDefReqResponseEx(IExtensible ResponseObject, bool bResult, byte[] message, byte[] usertag)
    {
        Application.Current.Dispatcher.Invoke(() => {
            OmsProtos.MagDefinition? magDef = ResponseObject as OmsProtos.MagDefinition;
            if (!bResult)
            {
                NorenUtils.CheckForErrCode(message, DefMessages.DM_35_RSP_RECIVE);

                return;
            }

            OnMagDefChanged(magDef);
        });
    }

    /// <summary>
    /// Follows the same steps as the add handler, appending MagModSuccMsg to the decoded name.
    /// </summary>
    private void OnMagDefinitionModifyResponseEx(IExtensible ResponseObject, bool bResult, byte[] message, byte[] usertag)
    {
        Application.Current.Dispatcher.Invoke(() => {
            string msg = string.Empty;
            if (message != null)
            {
                msg = System.Text.Encoding.ASCII.GetString(message);
            }

            if (bResult)
            {
                if (NorenUtils.CheckForErrCode(usertag, DefMessages.DM_35_RSP_RECIVE))
                {
                    UFT_Helper.ShowLogMessage("Theme " + msg + MagModSuccMsg, string.Empty, LogMsgType.Info);
                }
            }
        });
    }


    #endregion RestApi Responses
    /// <summary>
    /// Clears the form and both row stores, then reloads the selected theme's saved rows and
    /// precision. This works because ResetDefaultValues leaves SelectedThemeName untouched.
    /// ValidateReq schedules it after rejecting an over-limit total in modify mode.
    /// </summary>
    private void RefreshConstAndWeightaegDetails()
    {
        ResetDefaultValues();
        OnSelectTheme(SelectedThemeName);
    }

}
