/*
 * Loads futures and options positions from the order system into a grid, filters them by
 * instrument, product, exchange segment and expiry, and rolls them up into summary rows keyed by
 * account, symbol and product. A round starts in OnPosTypeChanged, which increments RequestNumer
 * and sends either one all-positions request for Admin or SupportPlus users or per-segment user
 * requests. Replies arrive on the RcvrYourPositions callback, run on the UI thread, and are
 * dropped unless they carry the current request number. Each accepted position goes into
 * PositionsList and is folded into g_SummaryMap; an error-flagged reply ends the batch and
 * publishes the summary. The window must be handed in through rceveYourPositonsCount before the
 * grid-facing methods can work.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Threading;
using DevExpress.Xpf.Grid;
using MilaBex;
using SyreVex;
using SyvaDex.UFT_Stores;
using static MilaBex.NorenConstants;
using Microsoft.Web.WebView2.Core;


namespace SyvaDex;

public sealed partial class PositionAnalyticsViewModel : BaseWinViewModel
{
    #region Constructor
    /// <summary>
    /// Admin and SupportPlus privileges switch on master mode, which uses the incremental
    /// all-positions request. Expdate starts at today, so both expiry bounds equal today and only
    /// an expiry parsed as exactly today's midnight passes the filter in RcvrYourPositions.
    /// </summary>
    public PositionAnalyticsViewModel()
    {

        cmdClickGetPositions = new RelayCommand(Get);
        PositionsList = new ObservableCollection<PositionsItem>();
        pDicPositions = new();

        SelectedPositionItems = new();

        PositionsSummaryList = new ObservableCollection<PositionsItem>();
        g_SummaryMap = new();
        g_SummaryMaptemp = new();


        HoldingsList = new ObservableCollection<HoldingsItem>();

        SelectedSummaryItems = new ObservableCollection<PositionsItem>();
        cmdShowAllPos = new RelayCommand(ShowAllPosition);
        cmdApplyCTM = new RelayCommand(OnApplyCTM);
        if (NorenStores.userData.UserPrivilege == UserPrev.Admin || NorenStores.userData.UserPrivilege == UserPrev.SupportPlus)
        {
            bMasterAdminMode = true;
        }
        Expdate = DateTime.Today;
    }
    #endregion Constructor


    #region Properties declare...
    /// <summary>
    /// Upper bound of the expiry window: positions whose parsed expiry is later than this, or
    /// earlier than today, are discarded on receipt.
    /// </summary>
    DateTime dtExpdate;
    public DateTime Expdate { get => dtExpdate; set { if (DateTime.Equals(dtExpdate, value)) return; dtExpdate = value; OnPropertyChanged(nameof(Expdate)); } }




    ObservableCollection<PositionsItem> _PositionsList;
    public ObservableCollection<PositionsItem> PositionsList { get => _PositionsList; set { if (object.Equals(_PositionsList, value)) return; _PositionsList = value; OnPropertyChanged(nameof(PositionsList)); } }
    ObservableCollection<PositionsItem> _SelectedPositionItems;
    public ObservableCollection<PositionsItem> SelectedPositionItems { get => _SelectedPositionItems; set { if (object.Equals(_SelectedPositionItems, value)) return; _SelectedPositionItems = value; OnPropertyChanged(nameof(SelectedPositionItems)); } }

    ObservableCollection<PositionsItem> _PositionsSummaryList;
    public ObservableCollection<PositionsItem> PositionsSummaryList { get => _PositionsSummaryList; set { if (object.Equals(_PositionsSummaryList, value)) return; _PositionsSummaryList = value; OnPropertyChanged(nameof(PositionsSummaryList)); } }

    PositionsItem? _SelectedSummaryItem;
    public PositionsItem? SelectedSummaryItem { get => _SelectedSummaryItem; set { if (object.Equals(_SelectedSummaryItem, value)) return; _SelectedSummaryItem = value; OnPropertyChanged(nameof(SelectedSummaryItem)); } }

    ObservableCollection<PositionsItem> _SelectedSummaryItems;
    public ObservableCollection<PositionsItem> SelectedSummaryItems { get => _SelectedSummaryItems; set { if (object.Equals(_SelectedSummaryItems, value)) return; _SelectedSummaryItems = value; OnPropertyChanged(nameof(SelectedSummaryItems)); } }


    RelayCommand _cmdClickGetPositions;
    public RelayCommand cmdClickGetPositions { get => _cmdClickGetPositions; set { if (object.Equals(_cmdClickGetPositions, value)) return; _cmdClickGetPositions = value; OnPropertyChanged(nameof(cmdClickGetPositions)); } }

    RelayCommand _cmdApplyCTM;
    public RelayCommand cmdApplyCTM { get => _cmdApplyCTM; set { if (object.Equals(_cmdApplyCTM, value)) return; _cmdApplyCTM = value; OnPropertyChanged(nameof(cmdApplyCTM)); } }

    bool _bMasterAdminMode;
    public bool bMasterAdminMode { get => _bMasterAdminMode; set { if (_bMasterAdminMode == value) return; _bMasterAdminMode = value; OnPropertyChanged(nameof(bMasterAdminMode)); } }

    /// <summary>
    /// Defaults to the FUTURES name, which differs from the All token plus delimiter checked in
    /// OnPosTypeChanged. While it keeps this value, every master request clears the data and starts
    /// again from update time zero.
    /// </summary>
    string _SelectedPosType = nameof(ExchProd_Types.FUTURES);
    public string SelectedPosType { get => _SelectedPosType; set { if (string.Equals(_SelectedPosType, value, StringComparison.Ordinal)) return; _SelectedPosType = value; OnPropertyChanged(nameof(SelectedPosType)); } }

    /// <summary>
    /// Largest UpdateTime received in master mode. It is sent back as the lower bound of the next
    /// request and reset to zero whenever the data is cleared.
    /// </summary>
    ulong maxLastUpdateTimeStamp;
    /// <summary>
    /// Key of the previous master request, made of segment, product token, type and the day or net
    /// label. A different key forces a full reload.
    /// </summary>
    string prev_strKey = string.Empty;

    PositionsItem? _SelectedPositionItem;
    public PositionsItem SelectedPositionItem { get => _SelectedPositionItem; set { if (object.Equals(_SelectedPositionItem, value)) return; _SelectedPositionItem = value; OnPropertyChanged(nameof(SelectedPositionItem)); } }
    bool _bEnblGetPosBtn = true;
    public bool bEnblGetPosBtn { get => _bEnblGetPosBtn; set { if (_bEnblGetPosBtn == value) return; _bEnblGetPosBtn = value; OnPropertyChanged(nameof(bEnblGetPosBtn)); } }

    RelayCommand _cmdShowAllPos;
    public RelayCommand cmdShowAllPos { get => _cmdShowAllPos; set { if (object.Equals(_cmdShowAllPos, value)) return; _cmdShowAllPos = value; OnPropertyChanged(nameof(cmdShowAllPos)); } }
    /// <summary>
    /// Incremented before each request and echoed back in the third '|' field of a reply body.
    /// Replies with any other number are stale and ignored.
    /// </summary>
    long _RequestNumer;
    public long RequestNumer { get => _RequestNumer; set { if (_RequestNumer == value) return; _RequestNumer = value; OnPropertyChanged(nameof(RequestNumer)); } }
    /// <summary>
    /// Counts batch completions, one per matching error-flagged reply.
    /// </summary>
    long _ResponseCount;
    public long ResponseCount { get => _ResponseCount; set { if (_ResponseCount == value) return; _ResponseCount = value; OnPropertyChanged(nameof(ResponseCount)); } }
    /// <summary>
    /// Read once from the settings store, with 0.0 when absent. It is written back on each request
    /// and on ApplyCTM.
    /// </summary>
    double _CTMPerc = NorenStores.settingsStore.GetValue(UFTConstants.CTMPERCENTAGE, 0.0);
    public double CTMPerc { get => _CTMPerc; set { if (_CTMPerc == value) return; _CTMPerc = value; OnPropertyChanged(nameof(CTMPerc)); } }
    /// <summary>
    /// When set, positions with product B or H are skipped on receipt; bExcludeMIS does the same
    /// for product M.
    /// </summary>
    bool _bExcludeCOBO = true;
    public bool bExcludeCOBO { get => _bExcludeCOBO; set { if (_bExcludeCOBO == value) return; _bExcludeCOBO = value; OnPropertyChanged(nameof(bExcludeCOBO)); } }
    bool _bExcludeMIS = true;
    public bool bExcludeMIS { get => _bExcludeMIS; set { if (_bExcludeMIS == value) return; _bExcludeMIS = value; OnPropertyChanged(nameof(bExcludeMIS)); } }
    string _strPosCount;
    public string strPosCount { get => _strPosCount; set { if (string.Equals(_strPosCount, value, StringComparison.Ordinal)) return; _strPosCount = value; OnPropertyChanged(nameof(strPosCount)); } }

    /// <summary>
    /// Filled only in master update mode, keyed by segment, token, account and product. A later
    /// update for the same position replaces the earlier row instead of adding a second one.
    /// </summary>
    Dictionary<string, PositionsItem> pDicPositions;

    /// <summary>
    /// Summary rows keyed by account, symbol and product. Each value is a clone of the first
    /// position seen with that key and carries the running sums.
    /// </summary>
    Dictionary<string, PositionsItem> _g_SummaryMap;
    public Dictionary<string, PositionsItem> g_SummaryMap { get => _g_SummaryMap; set { if (Equals(_g_SummaryMap, value)) return; _g_SummaryMap = value; OnPropertyChanged(nameof(g_SummaryMap)); } }


    Dictionary<string, PositionsItem> _g_SummaryMaptemp;
    public Dictionary<string, PositionsItem> g_SummaryMaptemp { get => _g_SummaryMaptemp; set { if (Equals(_g_SummaryMaptemp, value)) return; _g_SummaryMaptemp = value; OnPropertyChanged(nameof(g_SummaryMaptemp)); } }

    ObservableCollection<HoldingsItem> _HoldingsList;
    public ObservableCollection<HoldingsItem> HoldingsList
    {
        get => _HoldingsList;
        set
        {
            if (Equals(_HoldingsList, value))
                return;
            _HoldingsList = value;
            OnPropertyChanged(nameof(HoldingsList));
        }
    }

    HoldingsItem _SelectedHoldnItem;
    public HoldingsItem SelectedHoldnItem { get => _SelectedHoldnItem; set { if (object.Equals(_SelectedHoldnItem, value)) return; _SelectedHoldnItem = value; OnPropertyChanged(nameof(SelectedHoldnItem)); } }

    bool _IsDaywisePos = false;
    /// <summary>
    /// Raises change notifications for both IsDaywisePos and IsNetPosStyle, so both bindings
    /// refresh from one backing flag.
    /// </summary>
    bool DaywisePos
    {
        get => _IsDaywisePos;
        set
        {
            if (_IsDaywisePos == value)
                return;
            _IsDaywisePos = value;
            OnPropertyChanged(nameof(IsDaywisePos));
            OnPropertyChanged("IsNetPosStyle");
        }
    }
    /// <summary>
    /// Setting this sends a fresh positions request at once. The [Day-Wise] or [Net-Wise] label
    /// goes into the request text and the master key, so switching also forces a full reload in
    /// master mode. Exceptions from the request are logged rather than thrown back into the
    /// binding.
    /// </summary>
    public bool IsDaywisePos
    {
        get => DaywisePos;
        set
        {
            if (IsDaywisePos == value)
                return;
            try
            {
                DaywisePos = value;
                OnPosTypeChanged();

            }
            catch (Exception ex)
            {
                UFT_Helper.ShowLogMessage("IsDaywisePos STACKTRACE", string.Empty, LogMsgType.OtherErrors);
                UFT_Helper.LogException(ex);
            }
            OnPropertyChanged(nameof(IsDaywisePos));

        }
    }
    #endregion Properties declare...

    #region Methods

    #region Position_methods
    /// <summary>
    /// Resets the text filters on four key columns by setting each AutoFilterValue to an empty
    /// string. The position data itself is untouched.
    /// </summary>
    public void cleargrid()
    {
        if (objPositionAnalyticsWin.gridPosition != null)
        {
            var pCol = ((DevExpress.Xpf.Grid.GridColumn)objPositionAnalyticsWin.gridPosition.Columns[nameof(PositionsItem.Token)]);
            // Clearing these column filters (a summary row's double-click sets the last three) shows
            // all positions again; the filtered rows are otherwise kept.
            pCol.AutoFilterValue = string.Empty;
            pCol = ((DevExpress.Xpf.Grid.GridColumn)objPositionAnalyticsWin.gridPosition.Columns[nameof(PositionsItem.AcctId)]);
            pCol.AutoFilterValue = string.Empty;
            pCol = ((DevExpress.Xpf.Grid.GridColumn)objPositionAnalyticsWin.gridPosition.Columns[nameof(PositionsItem.SymbolName)]);
            pCol.AutoFilterValue = string.Empty;
            pCol = ((DevExpress.Xpf.Grid.GridColumn)objPositionAnalyticsWin.gridPosition.Columns[nameof(PositionsItem.Product)]);
            pCol.AutoFilterValue = string.Empty;
        }
    }
    /// <summary>
    /// Builds and sends one request round, saving CTMPerc first so the stored percentage stays
    /// current. The segment is fixed to FUTURES and the product to the All token plus delimiter, so
    /// in master mode the product branch below always expands the user's product types.
    /// </summary>
    public void OnPosTypeChanged()
    {

        NorenStores.settingsStore.SetValue(UFTConstants.CTMPERCENTAGE, CTMPerc, 0);


        RequestNumer++;
        string strProduct = nameof(NorenConstants.OrdParam_Product.All) + NORENAPI_TOKEN_DELIMITER;
        var strReqNumber = RequestNumer.ToString();
        string strExchSeg = nameof(ExchProd_Types.FUTURES);
        var strPosType = IsDaywisePos ? "[Day-Wise]" : "[Net-Wise]";
        var strrequest = string.Format("{0} Positions Request for ExchSeg: [{1}], Product: [{2}]", strPosType, strExchSeg, strProduct);


        // Master and user requests share this callback, which checks the echoed request number
        // before using any reply.
        var pOnResponse = new OnResponse(RcvrYourPositions);
        if (bMasterAdminMode)
        {
            // The master request names FUTURES as its main segment and adds MCX and BFO as
            // auxiliary segments only when the user has them enabled.
            var p1 = new OmsProtos.GetAllPositions();

            if (strExchSeg == nameof(ExchProd_Types.FUTURES))
            {
                p1.ExchSeg = nameof(ExchProd_Types.FUTURES);
                if (NorenStores.userData.IsExchSegEnabled(nameof(NorenConstants.ExchSeg.MCX)))
                    p1.AuxExchSegs.Add(nameof(NorenConstants.ExchSeg.MCX));
                if (NorenStores.userData.IsExchSegEnabled(nameof(NorenConstants.ExchSeg.BFO)))
                    p1.AuxExchSegs.Add(nameof(NorenConstants.ExchSeg.BFO));
            }

            if (strProduct == nameof(NorenConstants.OrdParam_Product.All) + NORENAPI_TOKEN_DELIMITER)
            {
                // The first product type fills Product and every later one goes to AuxProducts,
                // each converted to the API form. For example, types A, B, C give Product A and
                // AuxProducts B and C. A null list leaves Product unset.
                List<string>? pList = NorenStores.userData.getExchProdList;
                if (strExchSeg == nameof(NorenConstants.ExchProd_Types.FUTURES) || strExchSeg == nameof(NorenConstants.ExchProd_Types.FUTURES)
                    || strExchSeg == nameof(NorenConstants.ExchSeg.BFO) || strExchSeg == nameof(NorenConstants.ExchSeg.MCX))
                {
                    pList = NorenStores.userData.GetProductTypes(strExchSeg, false);
                }
                if (pList is not null)
                    foreach (string type in pList)
                    {
                        if (string.IsNullOrEmpty(p1.Product))
                            p1.Product = ExchProd_Data.ConvertProduct(type, NorenConstants.UFTDataForm.NorenUFTAPI);
                        else
                            p1.AuxProducts.Add(ExchProd_Data.ConvertProduct(type, NorenConstants.UFTDataForm.NorenUFTAPI));
                    }
            }
            else if (!string.IsNullOrEmpty(strProduct))
                p1.Product = strProduct;

            var strKey = strExchSeg + strProduct + nameof(ExchProd_Types.FUTURES) + strPosType;
            // Case-1: If the Position Given is not Futuers and Positions Type, Requested for one Time.
            // Case-2: If the Position Requested before for different Positions Type Eg: previously requested for Futures and Options and Now a new request came with All.
            if (string.IsNullOrEmpty(prev_strKey) || !prev_strKey.Equals(strKey) || SelectedPosType != nameof(NorenConstants.OrdParam_Product.All) + NORENAPI_TOKEN_DELIMITER)
            {
                // This disposes the current rows and the summary, and zeroing the stamp makes the
                // server send every position again rather than only the changes.
                cleardata();
                maxLastUpdateTimeStamp = 0;
            }
            prev_strKey = strKey;


            // Only the largest UpdateTime seen is sent back, so the server returns just the
            // positions changed since then; clearing the data above also resets this stamp.
            p1.UpdateTime = maxLastUpdateTimeStamp;  // Master users, will always get only updated positions
            p1.IsLtp = true;
            p1.NetQty = true;

            // The get button stays disabled until RcvrYourPositonsCount handles the completion
            // reply.
            DisableBtn();

            ReqBroker.SendGetAllPositionsInt(pOnResponse, p1, strPositionsMasterRequestSender, strReqNumber, message: strrequest);
        }
        else
        {
            // User mode has no incremental stamp, so it always clears and reloads. When FUTURES is
            // a valid user product, one request goes out for FUTURES and one each for MCX and BFO
            // if they are enabled. They all share one request number, so the replies to each pass
            // the number check.
            cleardata();
            if (NorenStores.userData.IsvalidUProduct(strExchSeg))
            {
                DisableBtn();
                var pProducts = new List<string>();
                pProducts.Add(strExchSeg);
                if (strExchSeg == nameof(ExchProd_Types.FUTURES))
                {
                    if (NorenStores.userData.IsExchSegEnabled(nameof(NorenConstants.ExchSeg.MCX)))
                        pProducts.Add(nameof(NorenConstants.ExchSeg.MCX));
                    if (NorenStores.userData.IsExchSegEnabled(nameof(NorenConstants.ExchSeg.BFO)))
                        pProducts.Add(nameof(NorenConstants.ExchSeg.BFO));
                }
                foreach (var item in pProducts)
                {
                    ReqBroker.SendGetUserPositionsInt(pOnResponse, item, strProduct, strPositionsMasterRequestSender, strReqNumber);
                }
            }
            else
            {
                // Otherwise a single FUTURES request is sent, and the request text is logged.
                DisableBtn();
                UFT_Helper.ShowLogMessage($"SelectedPosType is: {strrequest}", nameof(OnPosTypeChanged), LogMsgType.OtherErrors);
                ReqBroker.SendGetUserPositionsInt(pOnResponse, strExchSeg, strProduct, strPositionsMasterRequestSender, strReqNumber);
            }
        }
    }
    public void DisableBtn()
    {
        bEnblGetPosBtn = false;
    }
    /// <summary>
    /// Disposes each row while it is still reachable, before PositionsList is cleared, and
    /// re-enables the get button. The lookup dictionary and summary map are emptied too, so dedupe
    /// and summing start fresh.
    /// </summary>
    public void cleardata()
    {
        foreach (var item in PositionsList)
        {
            item.Dispose();
        }
        bEnblGetPosBtn = true;
        pDicPositions.Clear();
        strPosCount = string.Empty;
        g_SummaryMap.Clear();

        if (PositionsSummaryList.Count > 0)
            PositionsSummaryList.Clear();

        if (HoldingsList.Count > 0)
            HoldingsList.Clear();
        PositionsList.Clear();
    }
    /// <summary>
    /// Recomputes CTM-dependent values for rows already loaded, without sending a new request. The
    /// summary map and list are emptied first because SummaryCalculations adds onto existing sums,
    /// so rebuilding without clearing would count every row twice.
    /// </summary>
    public void ApplyCTM()
    {
        NorenStores.settingsStore.SetValue(UFTConstants.CTMPERCENTAGE, CTMPerc, 0);



        g_SummaryMap.Clear();
        PositionsSummaryList.Clear();

        // This time updated Physical delivery value will be replaced
        if (PositionsList.Count > 0)
        {

            foreach (var item in PositionsList)
            {
                item.SetPhysicalDelQty(true);


                // Each row's moneyness and quantities are refreshed before AddOrUpdateSummary sums
                // them, since the summary reads Moneyness, PhysicalDelQty and
                // PhysicalDelQtyExcludeCTM.
                item.Moneyness = item.GetMoneyness();
                item.PhysicalDelQty = item.GetPhysicalDelQty();
                item.PhysicalDelQtyExcludeCTM = item.GetPhysicalDelQtyExcludeCTM();


                // This key is built the same way as in RcvrYourPositions and
                // pub_RcvrYourPositonSummary, so all rows with the same account, symbol and
                // product fold into one summary row.
                string strKey = item.AcctId + NORENAPI_TOKEN_DELIMITER + item.SymbolName + NORENAPI_TOKEN_DELIMITER + item.Product;
                AddOrUpdateSummary(strKey, item);
            }



            pub_YourPositonSummary();
        }
    }
    /// <summary>
    /// SelectedSummaryItem must be set. Both requests ask for that account's holdings and differ
    /// only in the first flag; their replies land in rceveData on the UI thread.
    /// </summary>
    public void GetHoldingsBtn()
    {
        getholdings();
        ReqBroker.SendGetHoldings(new OnResponse(rceveData), SelectedSummaryItem.AcctId, true, true);
        ReqBroker.SendGetHoldings(new OnResponse(rceveData), SelectedSummaryItem.AcctId, false, true);
    }
    /// <summary>
    /// Calls unsubscribeData on each holding before the list is cleared, while the items are still
    /// reachable.
    /// </summary>
    public void getholdings()
    {
        foreach (var item in HoldingsList)
        {
            item.unsubscribeData();
        }
        HoldingsList.Clear();
    }
    /// <summary>
    /// Applies the filters in order and returns at the first one that fails. The instrument must be
    /// FUTURES or OPTIONCONTRACT, COBO and MIS products are dropped when those flags are set, and
    /// the segment must be enabled or listed in getExchProdList_MCX_F_O with every child order's
    /// segment enabled.
    /// </summary>
    public void RcvrYourPositions(OmsProtos.GetPositions pGetPositions)
    {
        if (pGetPositions == null)
            return;
        var bUpdatePos = false;

        // In master mode, a nonzero UpdateTime marks an incremental reply; the row is then
        // de-duplicated by key and the highest stamp is kept. For example, replies stamped 5, 9
        // and 7 leave maxLastUpdateTimeStamp at 9. The stamp is recorded before any filter, so
        // positions dropped below still advance it.
        if (bMasterAdminMode)
            if (pGetPositions.UpdateTime != 0)
            {
                bUpdatePos = true;
                if (maxLastUpdateTimeStamp < pGetPositions.UpdateTime)
                    maxLastUpdateTimeStamp = pGetPositions.UpdateTime;
            }
        if (!(pGetPositions.InstrumentName == NorenConstants.ExchProd_Types.FUTURES.ToString() || pGetPositions.InstrumentName == NorenConstants.ExchProd_Types.OPTIONCONTRACT.ToString()))
            return;
        //Instrument Type Filter condition checking.
        if (bExcludeCOBO)
            if (pGetPositions.Product == NorenConstants.OrdParam_Product.B.ToString() || pGetPositions.Product == NorenConstants.OrdParam_Product.H.ToString())
                return;
        if (bExcludeMIS)
            if (pGetPositions.Product == NorenConstants.OrdParam_Product.M.ToString())
                return;
        // Ex filter condition checking.
        if (NorenStores.userData.IsvalidUProduct(pGetPositions.ExchSeg))
        {
            if (!NorenStores.userData.getExchProdList_MCX_F_O.Contains(pGetPositions.ExchSeg))
                return;
            if (pGetPositions.ChildOrders is not null)
                foreach (var item in pGetPositions.ChildOrders)
                {
                    if (item is not null)
                        if (!NorenStores.userData.IsExchSegEnabled(item.ExchSeg))
                            return;
                }
        }
        else
        {
            if (!NorenStores.userData.IsExchSegEnabled(pGetPositions.ExchSeg))
                return;
        }

        // A position whose four day and carry-forward quantities are all zero is treated as
        // closed. Its row is removed only in update mode; otherwise nothing is added.
        if (pGetPositions.DayBuyQty == 0 && pGetPositions.DaySellQty == 0 && pGetPositions.CfBuyQty == 0 && pGetPositions.CfSellQty == 0)
        {
            RemovePositionItem(bUpdatePos, pGetPositions);
            return;
        }
        var t = new PositionsItem(pGetPositions, bMasterAdminMode, bLimitview: false);

        t.LastMoneyNess = t.Moneyness;

        // Rows without an expiry date are disposed and never shown.
        if (string.IsNullOrEmpty(t.ExpiryDate))
        {
            t.Dispose();
            return;
        }
        else
        {
            try
            {
                // Accepts only expiries from today through Expdate. With Expdate three days ahead,
                // an expiry two days ahead passes and one four days ahead is disposed. If parsing
                // throws, the exception is logged and the row is kept.
                var l = DateTime.Parse(t.ExpiryDate);
                //We should filter only on expiry date and removed full side as per the requirement on 14th-Jul-2024.
                if (l > Expdate || l < DateTime.Today)
                {
                    t.Dispose();
                    return;
                }
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
            t.PhysicalDelQty = t.GetPhysicalDelQty();
            t.PhysicalDelQtyExcludeCTM = t.GetPhysicalDelQtyExcludeCTM();
            // In update mode, an earlier row with the same segment, token, account and product is
            // removed from the grid and disposed, and the new row takes its place in
            // pDicPositions; a new key is simply registered.
            if (bUpdatePos)
            {
                var strKey = $"{pGetPositions.ExchSeg}{NORENAPI_TOKEN_DELIMITER}{pGetPositions.Token}{NORENAPI_TOKEN_DELIMITER}{pGetPositions.AcctId}{NORENAPI_TOKEN_DELIMITER}{pGetPositions.Product}";
                if (pDicPositions.ContainsKey(strKey))
                {
                    PositionsList.Remove(pDicPositions[strKey]);
                    pDicPositions[strKey].Dispose();
                    pDicPositions[strKey] = t;
                }
                else
                    pDicPositions.Add(strKey, t);

            }
            // Outside update mode every reply is appended without a lookup, which depends on the
            // preceding cleardata having emptied the list.
            PositionsList.Add(t);

            {
                var strKey = t.AcctId + NORENAPI_TOKEN_DELIMITER + t.SymbolName + NORENAPI_TOKEN_DELIMITER + t.Product;
                AddOrUpdateSummary(strKey, t);
            }
        }
    }
    /// <summary>
    /// Copies summary rows into the bound list and skips any already present, so it can run after
    /// each batch without adding a row twice. It never removes entries.
    /// </summary>
    public void pub_YourPositonSummary()
    {
        // SummaryMap data has to be added into PositionsSummaryList
        foreach (var item in g_SummaryMap.Values)
        {
            if (!this.PositionsSummaryList.Contains(item))
                this.PositionsSummaryList.Add(item);
        }
    }
    /// <summary>
    /// Adds a position into the summary only while the window is set and visible; otherwise the
    /// call does nothing.
    /// </summary>
    public void pub_RcvrYourPositonSummary(PositionsItem item)
    {
        if (objPositionAnalyticsWin != null && objPositionAnalyticsWin.IsVisible)
        {
            item.PhysicalDelQty = item.GetPhysicalDelQty();
            item.PhysicalDelQtyExcludeCTM = item.GetPhysicalDelQtyExcludeCTM();
            string strKey = item.AcctId + NORENAPI_TOKEN_DELIMITER + item.SymbolName + NORENAPI_TOKEN_DELIMITER + item.Product;
            AddOrUpdateSummary(strKey, item);
        }
    }
    /// <summary>
    /// For a new key, the incoming row is cloned as the summary base and then summed once; for an
    /// existing key, its values are added onto the stored sums. For example, after a row with
    /// PhysicalDelQty 50, a second row with 25 under the same key raises PhysicalDelQtySum by 25.
    /// </summary>
    public void AddOrUpdateSummary(string pKey, PositionsItem pTwoWayPositionsItem)
    {
        if (g_SummaryMap.TryGetValue(pKey, out PositionsItem TableMapObj))
        {
            TableMapObj = SummaryCalculations(pTwoWayPositionsItem, TableMapObj);
            if (TableMapObj is not null)
                g_SummaryMap[pKey] = TableMapObj;
        }
        else
        {
            TableMapObj = new PositionsItem();
            TableMapObj.Clone(pTwoWayPositionsItem, false, false);
            TableMapObj = SummaryCalculations(pTwoWayPositionsItem, TableMapObj);
            g_SummaryMap.Add(pKey, TableMapObj);
        }

    }
    /// <summary>
    /// Returns null only for a null position, and for an existing key AddOrUpdateSummary then keeps
    /// the stored entry. ATM rows add to both quantity sums but not to FundsObligationSum.
    /// </summary>
    public PositionsItem SummaryCalculations(PositionsItem pTwoWayPositionsItem, PositionsItem TableMapObj)
    {
        if (pTwoWayPositionsItem == null)
            return null;
        TableMapObj.PhysicalDelQtySum += pTwoWayPositionsItem.PhysicalDelQty;
        TableMapObj.PhysicalDelQtyExcludeCTMSum += pTwoWayPositionsItem.PhysicalDelQtyExcludeCTM;
        if (pTwoWayPositionsItem.Moneyness != NorenConstants.Moneyness.ATM.ToString())
            TableMapObj.FundsObligationSum += pTwoWayPositionsItem.FundsObligation;
        return TableMapObj;
    }
    /// <summary>
    /// Removes a row only in update mode and only when its key was registered in pDicPositions;
    /// otherwise the closed position is ignored.
    /// </summary>
    void RemovePositionItem(bool pUpdatePos, OmsProtos.GetPositions pGetPositions)
    {
        if (!pUpdatePos)
            return;
        var pKey = $"{pGetPositions.ExchSeg}{NORENAPI_TOKEN_DELIMITER}{pGetPositions.Token}{NORENAPI_TOKEN_DELIMITER}{pGetPositions.AcctId}{NORENAPI_TOKEN_DELIMITER}{pGetPositions.Product}";
        if (pDicPositions.ContainsKey(pKey))
        {
            var pPositionsItem = pDicPositions[pKey];
            PositionsList.Remove(pPositionsItem);
            pPositionsItem.Dispose();
            pDicPositions.Remove(pKey);
        }
    }


    /// <summary>
    /// Runs once per completion reply. It re-enables the get button and shows the row count with N0
    /// grouping, so 1234 shows as 1,234 under an English culture. It then publishes the pending
    /// summary rows and focuses the first grid row.
    /// </summary>
    public void RcvrYourPositonsCount(string strrequest)
    {
        ResponseCount++;
        var strPosType = IsDaywisePos ? "[Day-Wise]" : "[Net-Wise]";
        var strPos = string.Format("{0} {1} Your 'Positions Count': {2}, Request for [{3}]", strPosType, strrequest, PositionsList.Count.ToString(), NorenConstants.GetDescription(NorenConstants.EntityType.PositionUpdate));
        UFT_Helper.ShowLogMessage(strPos, string.Empty, LogMsgType.Information);
        strPosCount = PositionsList.Count.ToString("N0");
        bEnblGetPosBtn = true;
        pub_YourPositonSummary();
        notifybtnstatus();


    }
    /// <summary>
    /// Takes the first row as the grid shows it after filtering and sorting, falling back to the
    /// first list item when the grid returns none. That row becomes current and focused and is the
    /// only selected item. Any exception, such as the window not yet being set, is logged and
    /// ignored.
    /// </summary>
    public void notifybtnstatus()
    {
        try
        {
            PositionsItem selectedPositions = null;
            var l = objPositionAnalyticsWin.gridPosition.DataController.GetAllFilteredAndSortedRows();
            if (l != null && l.Count > 0)
            {
                selectedPositions = l[0] as PositionsItem;
            }
            else if (PositionsList.Count > 0)
            {
                selectedPositions = PositionsList[0];
            }

            if (selectedPositions == null)
                return;

            objPositionAnalyticsWin.gridPosition.CurrentItem = selectedPositions;
            // GetRowHandleByListIndex maps the item's index in PositionsList to the row handle
            // that FocusedRowHandle expects.
            int index = PositionsList.IndexOf(selectedPositions);
            int rowHandle = objPositionAnalyticsWin.gridPosition.GetRowHandleByListIndex(index);
            objPositionAnalyticsWin.gridView.FocusedRowHandle = rowHandle;
            if (SelectedPositionItems != null)
            {
                SelectedPositionItems.Clear();
                SelectedPositionItems.Add(selectedPositions);
            }
        }
        catch (Exception ex)
        {
            UFT_Helper.LogException(ex);
        }
    }
    #region Holding_methods...
    /// <summary>
    /// Keeps only holdings whose NSESymbol equals the selected summary row's symbol.
    /// </summary>
    public void GetHoldingRequest(OmsProtos.HoldingInfoParam pHoldingInfoParam)
    {
        var h = new HoldingsItem(pHoldingInfoParam);
        if (h.NSESymbol == SelectedSummaryItem?.SymbolName)
            HoldingsList.Add(h);

    }
    /// <summary>
    /// Called for an error-flagged holdings reply, which acts as the end marker. It logs the final
    /// count when the selected row has an account id.
    /// </summary>
    public void GetHoldingListResponse()
    {
        if (!String.IsNullOrEmpty(SelectedSummaryItem.AcctId))
            UFT_Helper.ShowLogMessage("GetHoldings List Completed for Selected User::" + SelectedSummaryItem.AcctId + ", Holdings List Count: " + HoldingsList.Count.ToString(), string.Empty, LogMsgType.Information);
    }
    #endregion Holding_methods...

    /// <summary>
    /// Holdings callback. It runs its work through the UI dispatcher with Invoke, so the caller
    /// waits until HoldingsList has been updated.
    /// </summary>
    public void rceveData(ProtoBuf.IExtensible pIExtensible, bool isError, byte[] pHeaderBytes, byte[] pBodyBytes)
    {
        Application.Current.Dispatcher.Invoke(() =>
        {
            if (isError)
            {
                GetHoldingListResponse();
            }
            else
            {
                var pGetHoldingStocks = UFT_Convertor.ProtoDeSerializer<OmsProtos.HoldingInfoParam>(pBodyBytes, true);
                if (pGetHoldingStocks != null)
                    GetHoldingRequest(pGetHoldingStocks);
            }
        });
    }

    /// <summary>
    /// The body is read as ASCII and split on '|', and the third field is the echoed request
    /// number. A body a|b|7 is processed while RequestNumer is 7, and one from request 6 is
    /// dropped. RequestNumer is at least 1 once a request has gone out, so a match means the body
    /// was split and strReqCount[0] exists in the error branch.
    /// </summary>
    void RcvrYourPositions(ProtoBuf.IExtensible pIExtensible, bool isError, byte[] pHeaderBytes, byte[] pBodyBytes)
    {
        Application.Current.Dispatcher.Invoke(() =>
        {
            string[] strReqCount = null;
            if (pBodyBytes != null)
            {
                strReqCount = Encoding.ASCII.GetString(pBodyBytes).Split('|');
            }

            var pSeq = strReqCount != null && strReqCount.Length > 2 ? GeneralConvertor.GetLongValue(strReqCount[2]) : 0;

            if (pSeq != RequestNumer)
                return;
            //sample response...OMSProtos.GetAllPositions
            if (isError)
            {
                // An error-flagged reply marks the end of a batch, and its first field is passed
                // on as the request description for the log.
                RcvrYourPositonsCount(strReqCount[0]);
            }
            else
            {
                //sample response...OMSProtos.GetPositions
                var pGetPositions = pIExtensible as OmsProtos.GetPositions;
                RcvrYourPositions(pGetPositions);

            }
        });
    }
    #endregion Position_methods

    void ShowAllPosition() => cleargrid();
    void Get() => OnPosTypeChanged();
    void OnApplyCTM() => ApplyCTM();


    #region Position_properties...

    /// <summary>
    /// Set through rceveYourPositonsCount; cleargrid, notifybtnstatus and
    /// pub_RcvrYourPositonSummary read the grid and its visibility from it.
    /// </summary>
    PositionAnalyticsWin objPositionAnalyticsWin;
    public void rceveYourPositonsCount(PositionAnalyticsWin positionAnalyticsWin)
    {
        objPositionAnalyticsWin = positionAnalyticsWin;
    }
    #endregion Position_properties...

    #endregion Methods
}
