/*
 * Hosts a docked margin calculator and a span-report window, with the row, parameter and
 * view-model types they bind to. SpanCalculator keeps one SpanCalcViewModel in NorenStores, so
 * every open of the window shares the same calculator state. A redirect argument or the selected
 * client sets the account and calls LoadAccount. SpanParamItem sums the margin components of an
 * OmsProtos.SpanAndExposureMargin into two totals. SpanReportsViewModel sends a numbered report
 * request and keeps only the reply rows tagged with the latest number.
 */
using DevExpress.Xpf.Grid;
using MilaBex;
using SyreVex;
using ProtoBuf;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using SyvaDex.CustomControls;
using SyvaDex.UFT_Stores;

#nullable disable

namespace SyvaDex;

/// <summary>
///Interaction logic for SpanCalculator.xaml
/// </summary>
public sealed partial class SpanCalculator : UFT_DockWindow
{
    //1. Construction
    public SpanCalcViewModel spanVM;

    //   1.1 Declarations
    public AddScripControl addScrip;
    /// <summary>
    /// The role key is the class name.
    /// </summary>
    public static string RoleKey => nameof(SpanCalculator);

    //   1.2 Initializer
    public SpanCalculator()
    {
        InitializeComponent();
        //a. Add controls
        addScrip = new(false);
        grdAddScript.Children.Add(addScrip);
        //b. Options
        addScrip.HideBorder();
        addScrip.ShowcbOptionCombo(false);
        addScrip.SetModeSwitcher(false);
        addScrip.showCurrencyTabControl(option: true);
        addScrip.ShowUSScripsOnFirstAttempt();

        //c. Set options
        addScrip.SetDisabledInstr(new List<string> { UploadMode_1.NET, UploadMode_1.OP });
        addScrip.sbVolFreezeSearch.Visibility = Visibility.Collapsed;
        addScrip.EnableQuickSearchModeWith(false, 0L);
        addScrip.ShowcbStrikeCombo(false);
        addScrip.SetFirstExchange();

        //   1.2.b Set ViewModel
        if (NorenStores.spanCalcViewModel == null)
        {
            // The view model is created lazily and kept in NorenStores, so closing and reopening
            // the window keeps its state.
            NorenStores.spanCalcViewModel = new SpanCalcViewModel();
        }
        pgSpanParams.SetPropColumnChooser(true, NorenStores.spanCalcViewModel.spanData);
        spanVM = NorenStores.spanCalcViewModel;

        //3. View construction
        DataContext = spanVM;

        //4.Search box behaviour
        sbxClient.SetOkName(NorenStores.clientsDb);
        sbxClient.RegisterValueChangedAction(OnSelectedClientChanged);

        // Gives the shared view model a reference back to this window.
        NorenStores.spanCalcViewModel.SetSCParentElem(this);

        // Pressing Enter in the picker adds the chosen scrip through the view model.
        addScrip.SetOnKeyEnterFn(NorenStores.spanCalcViewModel.OnSetMarketWatchItem);
    }

    /// <summary>
    /// Checks the request before the window opens. Only a RedParamItem as the first argument is
    /// checked: it is refused with an error box if its entity type isn't CLI or its Entity is
    /// empty. Any other argument goes straight to the base check.
    /// </summary>
    public override bool BeforeInvokeDockWindow(object[]? oArgs)
    {
        if (oArgs != null)
        {
            if (oArgs[0] is RedParamItem oMsg)
            {
                if (!oMsg.Entitytype.Equals(NorenConstants.EntityType.CLI.ToString()))
                {
                    UFT_Helper.ShowMessageBox(null, "Cannot Open", "Calculator called for invalid entity type : " + oMsg.Entitytype,
                                                   NorenConstants.IconType.Error);
                    return false;
                }

                if (String.IsNullOrEmpty(oMsg.Entity))
                {
                    UFT_Helper.ShowMessageBox(null, "Cannot Open", "No Account passed in redirect " + oMsg.Entitytype,
                                                               NorenConstants.IconType.Error);
                    return false;
                }
            }
        }
        return base.BeforeInvokeDockWindow(oArgs);
    }

    public override void OnInvokeDockWindow(object[]? oArgs)
    {
        // For MBR users the first account from the entity store is always used. Saved filters are
        // reapplied only when the window is opened with arguments.
        if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.MBR)
        {
            base.OnInvokeDockWindow(oArgs);
            var sUID = NorenStores.entityStore?.GetAccounts()[0];

            spanVM.OnSetMarketWatchItem();
            var bApplyLastFilter = true;
            if (oArgs == null)
            {
                bApplyLastFilter = false;
            }

            sbxClient.SetAccount(sUID!, true, string.Empty);
            NorenStores.spanCalcViewModel!.LoadAccount(accountId: sUID!, bApplyLastFilter);
            return;
        }

        // With no arguments, the window reopens on the account already held by the shared view
        // model.
        if (oArgs == null)//no args, use last selected
        {
            base.OnInvokeDockWindow(oArgs);
            spanVM.OnSetMarketWatchItem();
            
            return;
        }
        if (oArgs[0] is RedParamItem oMsg)
        {
            if (!oMsg.Entitytype.Equals(NorenConstants.EntityType.CLI.ToString()))
            {
                UFT_Helper.ShowMessageBox(null, "Cannot Open", "Calculator called for invalid entity type : " + oMsg.Entitytype,
                                               NorenConstants.IconType.Error);
                return;
            }

            if (String.IsNullOrEmpty(oMsg.Entity))
            {
                UFT_Helper.ShowMessageBox(null, "Cannot Open", "No Account passed in redirect " + oMsg.Entitytype,
                                                           NorenConstants.IconType.Error);
                return;
            }

            if (NorenStores.spanCalcViewModel == null)
            {
                NorenStores.spanCalcViewModel = new SpanCalcViewModel();
            }

            base.OnInvokeDockWindow(oArgs);

            // A redirect starts from clean parameters with the client-OI toggle off, so nothing
            // from the previous account carries over.
            NorenStores.spanCalcViewModel?.spanData?.resetParams();
            tbxClientOI.IsChecked = false;

            // An empty AcctName is treated as a pro request, and Entity goes into Exch_Pcode.
            // Otherwise Entity is a client account and is also shown in the search box.
            if (string.IsNullOrEmpty(oMsg.AcctName) && oMsg.Entitytype == NorenConstants.EntityType.CLI.ToString())
            {
                NorenStores.spanCalcViewModel.IsPro = true;
                NorenStores.spanCalcViewModel.Exch_Pcode = oMsg.Entity;
            }
            else
            {
                NorenStores.spanCalcViewModel.IsCli = true;
                sbxClient.SetAccount(oMsg.Entity, true, string.Empty);
                NorenStores.spanCalcViewModel.Account = oMsg.Entity;
            }
            NorenStores.spanCalcViewModel.LoadAccount(oMsg.Entity, true);
        }
    }

    //7.2 Action handlers
    void OnSelectedClientChanged()
    {
        // The value-changed action can fire before the shared view model exists; until then the
        // change is ignored.
        if (NorenStores.spanCalcViewModel == null)
        {
            return;
        }

        NorenStores.spanCalcViewModel.Account = sbxClient.__getSelectedViewId();
    }

    /// <summary>
    /// Toggles CheckState only when the mouse is on a data cell in the first visible column. Clicks
    /// on headers, other columns or empty space do nothing.
    /// </summary>
    private void HandleEntityDoubleClick(object sender, MouseButtonEventArgs e)
    {
        var dep = e.OriginalSource as DependencyObject;

        var tableView = (TableView)(sender as UFT_DataGrid).View;
        var hit = tableView.CalcHitInfo(dep);

        // Navigate from this specified point up the visual tree to find out if
        // the point has hit a valid row.
        if (hit.HitTest == TableViewHitTest.RowCell)
        {
            if (hit.Column.ActualVisibleIndex == 0)
            {
                // The toggle acts on the row under the mouse: the view model's selected row can
                // still be the previous row when the mouse-down preview arrives.
                if ((sender as UFT_DataGrid).GetRow(hit.RowHandle) is SpanGridItems item)
                {
                    item.CheckState = !item.CheckState;
                }
            }
        }
    }
}

public sealed class SpanGridItems : ObservableObject
{
    /// <summary>
    /// Each row takes the account selected in the shared view model at the moment it is created.
    /// NorenStores.spanCalcViewModel must already be set when a row is built.
    /// </summary>
    string itemAccountId = NorenStores.spanCalcViewModel.Account;
    bool itemCheckState;
    string itemExchange;
    string itemInstrument;
    string itemProduct;
    string itemSymbolName;
    string itemStrikePrice;
    string itemExpiryDate;
    long itemopenBuyQty;
    long itemopenSellQty;
    long itemNetQty;
    string itemOptionType;
    public bool CheckState
    {
        get => itemCheckState;
        set => SetProperty(ref itemCheckState, value, nameof(CheckState));
    }

    public string SymbolName
    {
        get => itemSymbolName;
        set => SetProperty(ref itemSymbolName, value, nameof(SymbolName));
    }

    public string Exchange
    {
        get => itemExchange;
        set => SetProperty(ref itemExchange, value, nameof(Exchange));
    }

    public string Instrument
    {
        get => itemInstrument;
        set => SetProperty(ref itemInstrument, value, nameof(Instrument));
    }

    public string Product
    {
        get => itemProduct;
        set => SetProperty(ref itemProduct, value, nameof(Product));
    }

    public string ExpiryDate
    {
        get => itemExpiryDate;
        set => SetProperty(ref itemExpiryDate, value, nameof(ExpiryDate));
    }

    public string StrikePrice
    {
        get => itemStrikePrice;
        set => SetProperty(ref itemStrikePrice, value, nameof(StrikePrice));
    }

    public string AccountId
    {
        get => itemAccountId;
        set => SetProperty(ref itemAccountId, value, nameof(AccountId));
    }
    public long openBuyQty
    {
        get => itemopenBuyQty;
        set => SetProperty(ref itemopenBuyQty, value, nameof(openBuyQty));
    }
    public long openSellQty
    {
        get => itemopenSellQty;
        set => SetProperty(ref itemopenSellQty, value, nameof(openSellQty));
    }
    public long NetQty
    {
        get => itemNetQty;
        set => SetProperty(ref itemNetQty, value, nameof(NetQty));
    }
    public string OptionType
    {
        get => itemOptionType;
        set => SetProperty(ref itemOptionType, value, nameof(OptionType));
    }
    private MarketWatchItem itemMwitem;
    public MarketWatchItem mwitem
    {
        get => itemMwitem;
        set => SetProperty(ref itemMwitem, value, "mwitem");
    }
}
/// <summary>
/// Wraps one margin message for binding and adds two summed totals computed by CopyFrom.
/// </summary>
public sealed class SpanParamItem : ObservableObject
{
    public SpanParamItem()
    {
        // Starts from an empty message, so bindings to spanParam have an object before any data
        // arrives.
        spanParam = new OmsProtos.SpanAndExposureMargin();
    }

    #region Properties
    private OmsProtos.SpanAndExposureMargin _spanParam;
    public OmsProtos.SpanAndExposureMargin spanParam
    {
        get => _spanParam;
        set => SetProperty(ref _spanParam, value, nameof(spanParam));
    }

    private double _TotalMargin;
    public double TotalMargin
    {
        get => _TotalMargin;
        set => SetProperty(ref _TotalMargin, value, nameof(TotalMargin));
    }
    private double _TotalMarginAT;
    public double TotalMarginAT
    {
        get => _TotalMarginAT;
        set => SetProperty(ref _TotalMarginAT, value, nameof(TotalMarginAT));
    }
    #endregion

    #region Methods
    // Copy OmsProtos.SpanAndExposureMargin To this
    public void CopyFrom(OmsProtos.SpanAndExposureMargin obj)
    {
        try
        {
            //Just do this to generate defaults
            if (obj.ShouldSerializeSpan())
            {
                obj.Span = obj.Span;
            }
            if (obj.ShouldSerializeExposure())
            {
                obj.Exposure = obj.Exposure;
            }
            if (obj.ShouldSerializeDelivery())
            {
                obj.Delivery = obj.Delivery;
            }
            if (obj.ShouldSerializeAdditional())
            {
                obj.Additional = obj.Additional;
            }
            if (obj.ShouldSerializeSpecial())
            {
                obj.Special = obj.Special;
            }
            if (obj.ShouldSerializeElm())
            {
                obj.Elm = obj.Elm;
            }
            if (obj.ShouldSerializeTender())
            {
                obj.Tender = obj.Tender;
            }
            if (obj.ShouldSerializeSpanTrade())
            {
                obj.SpanTrade = obj.SpanTrade;
            }
            if (obj.ShouldSerializeExposureTrade())
            {
                obj.ExposureTrade = obj.ExposureTrade;
            }
            if (obj.ShouldSerializeDeliveryTrade())
            {
                obj.DeliveryTrade = obj.DeliveryTrade;
            }
            if (obj.ShouldSerializeAdditionalTrade())
            {
                obj.AdditionalTrade = obj.AdditionalTrade;
            }
            if (obj.ShouldSerializeSpecialTrade())
            {
                obj.SpecialTrade = obj.SpecialTrade;
            }
            if (obj.ShouldSerializeTenderTrade())
            {
                obj.TenderTrade = obj.TenderTrade;
            }

            // Each total adds six components. For example, Span 100, Exposure 50 and zero
            // elsewhere give TotalMargin 150; TotalMarginAT does the same with the Trade fields.
            TotalMargin = obj.Span + obj.Exposure + obj.Delivery + obj.Additional + obj.Tender + obj.Special;
            TotalMarginAT = obj.SpanTrade + obj.ExposureTrade + obj.DeliveryTrade + obj.AdditionalTrade + obj.TenderTrade + obj.SpecialTrade;

        }
        catch
        {
            // On any exception the totals keep their earlier values. The message is still stored,
            // because the assignment below is outside the try.
            UFT_Helper.ShowLogMessage("Copy SPAN Calc params", string.Empty);
        }
        spanParam = obj;
    }
    #endregion
}
public sealed class SpanReportsViewModel : BaseWinViewModel
{
    #region Construction
    /// <summary>
    /// Counter that tags each report request; replies tagged with any other value are dropped.
    /// </summary>
    private int reqid;

    public SpanReportsViewModel()
    {
        EnabledExchg = [];
        SpanGridList = [];
        cmdGenerateReport = new RelayCommand(OnGenerateReport);

        // Only the NFO and CDS segments of the user are offered.
        foreach (var exch in NorenStores.userData.UserExchSegs)
        {
            if (exch == NorenConstants.Exchange.NFO.ToString() || exch == NorenConstants.Exchange.CDS.ToString())
            {
                EnabledExchg.Add(exch);
            }
        }
        //2 Complex properties
        if (EnabledExchg.Count > 0)
        {
            // With no eligible segment, selExch stays null and report requests return early.
            selExch = EnabledExchg[0];
        }
    }
    #endregion

    #region Properties
    private List<string> _EnabledExchg;
    public List<string> EnabledExchg
    {
        get => _EnabledExchg;
        set => SetProperty(ref _EnabledExchg, value, nameof(EnabledExchg));
    }

    private string _selExch;
    public string selExch
    {
        get => _selExch;
        set => SetProperty(ref _selExch, value, nameof(selExch));
    }
    private ObservableCollection<OmsProtos.SpanReport> _SpanGridList;
    public ObservableCollection<OmsProtos.SpanReport> SpanGridList
    {
        get => _SpanGridList;
        set => SetProperty(ref _SpanGridList, value, nameof(SpanGridList));
    }

    private RelayCommand _cmdGenerateReport;
    public RelayCommand cmdGenerateReport
    {
        get => _cmdGenerateReport;
        set => SetProperty(ref _cmdGenerateReport, value, nameof(cmdGenerateReport));
    }
    #endregion

    #region Methods/commands
    void OnGetSpanRep()
    {
        if (string.IsNullOrWhiteSpace(selExch))
        {
            return;
        }

        var res = UFT_Helper.ShowMessageBox(null, "Confirm Action", "Get report for Exchange :" + selExch + "?",
                NorenConstants.MsgBoxButtons.OKCancel,
                NorenConstants.IconType.Info, true);

        // A return value of 1 is treated as confirmation; any other result cancels.
        if (res != 1)
        {
            return;
        }


        reqid++;

        // The list is cleared before sending, so it only holds rows for this request.
        SpanGridList.Clear();
        MilaBex.ReqBroker.SendGetObavvaSpanReport(cbOnGetSpanReport, selExch, reqid.ToString());

    }

    /// <summary>
    /// Runs on the UI thread through Dispatcher.Invoke because it changes a bound collection. A
    /// reply counts only if its ASCII user tag equals the current reqid. For example, after a
    /// second request reqid is 2, so late rows tagged "1" are skipped. Each successful message adds
    /// one SpanReport row.
    /// </summary>
    internal void cbOnGetSpanReport(IExtensible? oMsg, bool bErr, byte[] oUserMsg, byte[]? aRespMsg)
    {
        Application.Current.Dispatcher.Invoke(() =>
        {
            try
            {
                if (oUserMsg == null)
                {
                    return;
                }

                if (System.Text.Encoding.ASCII.GetString(oUserMsg) != reqid.ToString())
                {
                    return;
                }

                if (!bErr)
                {
                    if (oMsg == null)
                    {
                        return;
                    }

                    OmsProtos.SpanReport? oItem = oMsg as OmsProtos.SpanReport;
                    if (oItem == null)
                    {
                        return;
                    }

                    SpanGridList.Add(oItem);

                }
                else
                {
                    // On the error path, a success code in the response marks the end of the rows
                    // and only logs the count. A failure code shows the server's error text.
                    if (aRespMsg != null)
                    {
                        if (!NorenUtils.IsSuccesCode(aRespMsg))
                        {
                            {
                                string s = NorenUtils.GetErrorMsg(aRespMsg);
                                UFT_Helper.ShowMessageBox(null, "Error", s, NorenConstants.IconType.Error);
                            }
                        }
                        else
                        {
                            UFT_Helper.ShowLogMessage("Margins Records " + SpanGridList.Count.ToString(), string.Empty);
                        }
                    }

                }
            }
            catch
            {
            }
        });
    }
    private void OnGenerateReport()
    {
        OnGetSpanRep();
    }
    #endregion
}
public sealed partial class SpanReportsWindow : SyreVex.WindowBase
{
    #region Construction
    private SpanReportsViewModel vm;
    public SpanReportsWindow()
    {
        InitializeComponent();

        //  1.2.b Set ViewModel
        if (vm == null)
        {
            vm = new SpanReportsViewModel();
        }
        DataContext = vm;
    }
    #endregion

    #region Properties
    public static string RoleKey => nameof(SpanReportsWindow);
    #endregion

    #region Overriden methods
    /// <summary>
    /// MBR users can't open the report window.
    /// </summary>
    public override bool BeforeInvokeWindow(object[] args)
    {
        if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.MBR)
        {
            UFT_Helper.ShowMessageBox(null, "Error", "User does not have permissions for this include more",
                                                       NorenConstants.IconType.Error);
            return false;
        }


        return base.BeforeInvokeWindow(args);
    }

    public override void OnShowWindow(object[] oArgs)
    {
        base.OnShowWindow(oArgs);
    }
    #endregion
    #region Methods
    /// <summary>
    /// LastUpdateTime is compared as the long value from ConvertStringToLongDateTime rather than as
    /// text, so rows sort by time. Other columns use the default sort.
    /// </summary>
    private void SfGrid_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
    {
        if (e.Column.FieldName == "LastUpdateTime")
        {
            e.Result = Comparer.Default.Compare(MilaBex.UFT_Convertor.ConvertStringToLongDateTime(e.Value1?.ToString()),
                                MilaBex.UFT_Convertor.ConvertStringToLongDateTime(e.Value2?.ToString()));
            e.Handled = true;
        }
    }
    #endregion
}
