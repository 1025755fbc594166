/*
 * Backs a WPF order entry window for buying mutual fund units and for modifying an existing
 * purchase order, exposing bindable properties that notify only when a value really changes.
 * SetTargetWin must be called before the methods that use the window without a null check, because
 * they read the search boxes, amount and remarks controls from it. A new purchase takes two steps.
 * PlacePurchaseOrder stores the built PlaceOrderParams under a sequence number and asks for client
 * details; OnGetClientDetailsResp then hands the echoed number to SendPlaceOrderRequest, which
 * picks the DP transaction type from the account's first DP number and sends the order. A
 * modification is sent straight from PlacePurchaseModifyOrder, with no such wait.
 */
using SyreVex;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Media;
using OmsProtos;
namespace MutualFundPlugin
{
    /// <summary>
    /// Holds one order entry window's state. Each setter compares the new value with the backing
    /// field and returns early when they match: strings by ordinal comparison, lists and other
    /// objects by Equals. Bindings are therefore told only of a real change, and mutating a list in
    /// place raises nothing from here.
    /// </summary>
    public class MFOrderEntryViewModel: BaseViewModel
    {
        #region Binding and Command

        //Commands
        private RelayCommand cmd_PlaceOrder;
        /// <summary>
        /// Runs PlaceOrder, which picks a new purchase or a modification according to IsModifyMode.
        /// The command is created in the constructor, so it exists before any window is attached.
        /// </summary>
        public RelayCommand cmdPlaceOrder
        {
            get { return cmd_PlaceOrder; }

            set
            {
                if (Equals(cmd_PlaceOrder, value))
                {
                    return;
                }
                cmd_PlaceOrder = value;
                OnPropertyChanged("cmdPlaceOrder");
            }
        }

        private RelayCommand cmd_ResetUI;
        /// <summary>
        /// Created in the constructor. It runs ResetUi, which uses targetwin, so it needs
        /// SetTargetWin to have been called first.
        /// </summary>
        public RelayCommand cmdResetUI
        {
            get { return cmd_ResetUI; }

            set
            {
                if (Equals(cmd_ResetUI, value))
                {
                    return;
                }
                cmd_ResetUI = value;
                OnPropertyChanged("cmdResetUI");
            }
        }

        private RelayCommand cmd_MinimizeOE;
        /// <summary>
        /// Stays null until SetTargetWin assigns it, because minimizing needs the attached window.
        /// </summary>
        public RelayCommand cmdMinimizeOE
        {
            get { return cmd_MinimizeOE; }

            set
            {
                if (Equals(cmd_MinimizeOE, value))
                {
                    return;
                }
                cmd_MinimizeOE = value;
                OnPropertyChanged("cmdMinimizeOE");
            }
        }

        private RelayCommand cmd_CloseOE;
        /// <summary>
        /// Also assigned only in SetTargetWin. Closing through this command does not call ResetUi,
        /// so the window's state is left as it was.
        /// </summary>
        public RelayCommand cmdCloseOE
        {
            get { return cmd_CloseOE; }

            set
            {
                if (Equals(cmd_CloseOE, value))
                {
                    return;
                }
                cmd_CloseOE = value;
                OnPropertyChanged("cmdCloseOE");
            }
        }


        private List<string> _buysellList;
        public List<string> BuySellList
        {
            get { return _buysellList; }
            set
            {
                if (Equals(_buysellList, value))
                {
                    return;
                }
                _buysellList = value;
                OnPropertyChanged("BuySellList");
            }
        }

        private string _selectedTransType;
        public string SelectedTransType
        {
            get { return _selectedTransType; }
            set
            {
                if (string.Equals(_selectedTransType, value, StringComparison.Ordinal))
                {
                    return;
                }
                _selectedTransType = value;
                OnPropertyChanged("SelectedTransType");
            }
        }
        /// <summary>
        /// Public backing field. Writing _folio directly, like the other public underscore fields
        /// in this class, skips Folio's setter and raises no change notification.
        /// </summary>
        public string _folio = string.Empty;
        public string Folio
        {
            get { return _folio; }
            set
            {
                if (string.Equals(_folio, value, StringComparison.Ordinal))
                {
                    return;
                }
                _folio = value;
                OnPropertyChanged("Folio");
            }
        }

        private List<string> _kycList;
        public List<string> KYCList
        {
            get { return _kycList; }
            set
            {
                if (Equals(_kycList, value))
                {
                    return;
                }
                _kycList = value;
                OnPropertyChanged("KYCList");
            }
        }

        public string _selectedkyc;
        public string SelectedKYC
        {
            get { return _selectedkyc; }
            set
            {
                if (string.Equals(_selectedkyc, value, StringComparison.Ordinal))
                {
                    return;
                }
                _selectedkyc = value;
                OnPropertyChanged("SelectedKYC");
            }
        }

        public string _subbrarncode;
        public string SubBrARNCode
        {
            get { return _subbrarncode; }
            set
            {
                if (string.Equals(_subbrarncode, value, StringComparison.Ordinal))
                {
                    return;
                }
                _subbrarncode = value;
                OnPropertyChanged("SubBrARNCode");
            }
        }

        private ObservableCollection<string> _schemecodelist;
        /// <summary>
        /// Created empty in the constructor. This setter notifies only when a different collection
        /// instance is assigned; item changes rely on the ObservableCollection's own events.
        /// </summary>
        public ObservableCollection<string> SchemeCodeList
        {
            get { return _schemecodelist; }
            set
            {
                if (Equals(_schemecodelist, value))
                {
                    return;
                }
                _schemecodelist = value;
                OnPropertyChanged("SchemeCodeList");
            }
        }

        public string _selectedschemecode;
        public string SelectedSchemeCode
        {
            get { return _selectedschemecode; }
            set
            {
                if (string.Equals(_selectedschemecode, value, StringComparison.Ordinal))
                {
                    return;
                }
                _selectedschemecode = value;
                OnPropertyChanged("SelectedSchemeCode");
            }
        }

        private List<string> _unitsList;
        public List<string> AllUnitsList
        {
            get { return _unitsList; }
            set
            {
                if (Equals(_unitsList, value))
                {
                    return;
                }
                _unitsList = value;
                OnPropertyChanged("AllUnitsList");
            }
        }

        public string _selectedunit;
        public string SelectedUnit
        {
            get { return _selectedunit; }
            set
            {
                if (string.Equals(_selectedunit, value, StringComparison.Ordinal))
                {
                    return;
                }
                _selectedunit = value;
                OnPropertyChanged("SelectedUnit");
            }
        }


        public string _subBrCode;
        public string SubBrCode
        {
            get { return _subBrCode; }
            set
            {
                if (string.Equals(_subBrCode, value, StringComparison.Ordinal))
                {
                    return;
                }
                _subBrCode = value;
                OnPropertyChanged("SubBrCode");
            }
        }

        private List<string> _txntypelist;
        /// <summary>
        /// The constructor fills this with "FRESH" and then "ADDITIONAL" through in-place Adds,
        /// which the setter's reference check does not see. Index 0 is the default selection used
        /// by the constructor and by ResetUi.
        /// </summary>
        public List<string> TxnTypeList
        {
            get { return _txntypelist; }
            set
            {
                if (Equals(_txntypelist, value))
                {
                    return;
                }
                _txntypelist = value;
                OnPropertyChanged("TxnTypeList");
            }
        }

        public string _txntype;
        /// <summary>
        /// Copied into PlaceOrderParams.PurchseType when a new order is built. LoadfromHldings
        /// forces "ADDITIONAL", LoadfromOrderBook forces "FRESH", and LoadModifyOrder takes the
        /// order's own PurchaseType.
        /// </summary>
        public string SelectedTxnType
        {
            get { return _txntype; }
            set
            {
                if (string.Equals(_txntype, value, StringComparison.Ordinal))
                {
                    return;
                }
                _txntype = value;
                OnPropertyChanged("SelectedTxnType");
            }
        }
        public double _amount;
        /// <summary>
        /// The amount typed in the window. Both order paths derive two values from it: the fill
        /// price through ConvertRupeesToPaisa, and the fill quantity through GetPurchaseQtyToFill
        /// with the scrip store's NAV and QtyPrecision.
        /// </summary>
        public double Amount
        {
            get { return _amount; }
            set
            {
                if (_amount == value)
                {
                    return;
                }
                _amount = value;
                OnPropertyChanged("Amount");
            }
        }

        private List<string> _euindecllist;
        public List<string> EUINDeclList
        {
            get { return _euindecllist; }
            set
            {
                if (Equals(_euindecllist, value))
                {
                    return;
                }
                _euindecllist = value;
                OnPropertyChanged("EUINDeclList");
            }
        }

        public string _selectedeuindecl;
        public string SelectedEUINDecl
        {
            get { return _selectedeuindecl; }
            set
            {
                if (string.Equals(_selectedeuindecl, value, StringComparison.Ordinal))
                {
                    return;
                }
                _selectedeuindecl = value;
                OnPropertyChanged("SelectedEUINDecl");
            }
        }

        private List<string> _txnmodelist;
        public List<string> TxnModeList
        {
            get { return _txnmodelist; }
            set
            {
                if (Equals(_txnmodelist, value))
                {
                    return;
                }
                _txnmodelist = value;
                OnPropertyChanged("TxnModeList");
            }
        }

        public string _selectedtxnmode;
        /// <summary>
        /// Set only by LoadModifyOrder, from the order's DpTrans code. A new order gets its DP type
        /// from the client details in SendPlaceOrderRequest instead.
        /// </summary>
        public string SelectedTxnMode
        {
            get { return _selectedtxnmode; }
            set
            {
                if (string.Equals(_selectedtxnmode, value, StringComparison.Ordinal))
                {
                    return;
                }
                _selectedtxnmode = value;
                OnPropertyChanged("SelectedTxnMode");
            }
        }
        private string _qty;
        public string Qty
        {
            get { return _qty; }
            set
            {
                if (string.Equals(_qty, value, StringComparison.Ordinal))
                {
                    return;
                }
                _qty = value;
                OnPropertyChanged("Qty");
            }
        }

        public string _euin;
        public string EUIN
        {
            get { return _euin; }
            set
            {
                if (string.Equals(_euin, value, StringComparison.Ordinal))
                {
                    return;
                }
                _euin = value;
                OnPropertyChanged("EUIN");
            }
        }

        private List<string> _dpclist;
        public List<string> DPCList
        {
            get { return _dpclist; }
            set
            {
                if (Equals(_dpclist, value))
                {
                    return;
                }
                _dpclist = value;
                OnPropertyChanged("DPCList");
            }
        }

        private string _selecteddpc;
        public string SelectedDPC
        {
            get { return _selecteddpc; }
            set
            {
                if (string.Equals(_selecteddpc, value, StringComparison.Ordinal))
                {
                    return;
                }
                _selecteddpc = value;
                OnPropertyChanged("SelectedDPC");
            }
        }

        private bool _isminreddep;
        public bool IsMinRedemption
        {
            get { return _isminreddep; }
            set
            {
                if (_isminreddep == value)
                {
                    return;
                }
                _isminreddep = value;
                OnPropertyChanged("IsMinRedemption");
            }
        }

        private ScripData _currentscripinfo;
        /// <summary>
        /// Set by OnScripSelection. The order methods read the selected scrip from the search box
        /// again rather than using this value.
        /// </summary>
        public ScripData CurrentScripInfo
        {
            get { return _currentscripinfo; }
            set
            {
                if (Equals(_currentscripinfo, value))
                {
                    return;
                }
                _currentscripinfo = value;
                OnPropertyChanged("CurrentScripInfo");
            }
        }

        public string _placebtntxt = "Place Order";
        /// <summary>
        /// LoadModifyOrder switches this to "Modify Order", and ResetUi puts back the initial text.
        /// </summary>
        public string PlaceBtnText
        {
            get { return _placebtntxt; }
            set
            {
                if (string.Equals(_placebtntxt, value, StringComparison.Ordinal))
                {
                    return;
                }
                _placebtntxt = value;
                OnPropertyChanged("PlaceBtnText");
            }
        }

        public bool _allowmodify = true;
        /// <summary>
        /// Set false by LoadModifyOrder while a loaded order is being modified, and back to true by
        /// ResetUi.
        /// </summary>
        public bool AllowModify
        {
            get { return _allowmodify; }
            set
            {
                if (_allowmodify == value)
                {
                    return;
                }
                _allowmodify = value;
                OnPropertyChanged("AllowModify");
            }
        }

        private bool _ismodify;
        /// <summary>
        /// Chooses the branch taken in PlaceOrder. False queues a new purchase behind a client
        /// details request; true sends a modification of CurrentObItem at once.
        /// </summary>
        public bool IsModifyMode
        {
            get { return _ismodify; }
            set
            {
                if (_ismodify == value)
                {
                    return;
                }
                _ismodify = value;
                OnPropertyChanged("IsModifyMode");
            }
        }

        private MFOrderBookItem _currentObItem;

        /// <summary>
        /// The order being modified. PlacePurchaseModifyOrder reads its OrderNum, TradingSymbol and
        /// DpTrans, so LoadModifyOrder must set it before a modify is placed.
        /// </summary>
        public MFOrderBookItem CurrentObItem
        {
            get { return _currentObItem; }
            set
            {
                if (Equals(_currentObItem, value))
                {
                    return;
                }
                _currentObItem = value;
                OnPropertyChanged("CurrentObItem");
            }
        }
        /// <summary>
        /// Used only as the exchange argument to SetAccountHint when an account is picked. Scrip
        /// lookups use the scrip's own exchange.
        /// </summary>
        public string Exchange = "BSTAR";
        private double _nav;
        /// <summary>
        /// Set from the watch item in LoadFromWatchItem. Order quantities are computed from the NAV
        /// held in the scrip store entry, not from this property.
        /// </summary>
        public double NAV
        {
            get { return _nav; }

            set
            {
                if (_nav == value)
                {
                    return;
                }
                _nav = value;
                OnPropertyChanged("NAV");
            }
        }

        private double _qtyprecision;
        public double QtyPrecision
        {
            get { return _qtyprecision; }

            set
            {
                if (_qtyprecision == value)
                {
                    return;
                }
                _qtyprecision = value;
                OnPropertyChanged("QtyPrecision");
            }
        }

        string _windowtitle = "Purchase Mutual Fund";
        public string WindowTitle
        {
            get { return _windowtitle; }
            set
            {
                if (string.Equals(_windowtitle, value, StringComparison.Ordinal))
                {
                    return;
                }
                _windowtitle = value;
                OnPropertyChanged("WindowTitle");
            }
        }

        System.Windows.Media.Brush _oe_color = MutualFundConstants.CLR_BUY;
        public System.Windows.Media.Brush OE_Color
        {
            get { return _oe_color; }
            set
            {
                if (Equals(_oe_color, value))
                {
                    return;
                }
                _oe_color = value;
                OnPropertyChanged("OE_Color");
            }
        }

        private MFWatchItem _currentwatchitem;
        public MFWatchItem CurrentWatchItem
        {
            get { return _currentwatchitem; }
            set
            {
                if (Equals(_currentwatchitem, value))
                {
                    return;
                }
                _currentwatchitem = value;
                OnPropertyChanged("CurrentWatchItem");
            }
        }

        private Dictionary<int, OmsProtos.PlaceOrderParams> _orderparamsmap;
        /// <summary>
        /// Orders waiting for client details, keyed by ReqSequence. PlacePurchaseOrder adds an
        /// entry, and SendPlaceOrderRequest removes it when the matching response arrives, whether
        /// or not the order could be sent. ResetUi and closing the window leave the entries in
        /// place.
        /// </summary>
        public Dictionary<int, OmsProtos.PlaceOrderParams> PlaceOrderParamsMap
        {
            get { return _orderparamsmap; }
            set
            {
                if (Equals(_orderparamsmap, value))
                {
                    return;
                }
                _orderparamsmap = value;
                OnPropertyChanged("PlaceOrderParamsMap");
            }
        }

        private int _reqsequence = 0;
        /// <summary>
        /// Passed with each client details request and read back from EchoBack in
        /// OnGetClientDetailsResp. That round trip is how a response finds its queued order.
        /// </summary>
        public int ReqSequence
        {
            get { return _reqsequence; }
            set
            {
                if (_reqsequence == value)
                {
                    return;
                }
                _reqsequence = value;
                OnPropertyChanged("ReqSequence");
            }
        }

        private string _accountId = string.Empty;
        public string AccountId
        {
            get { return _accountId; }
            set
            {
                if (string.Equals(_accountId, value, StringComparison.Ordinal))
                {
                    return;
                }
                _accountId = value;
                OnPropertyChanged("AccountId");
            }
        }

        private string _dpaccountid = string.Empty;
        /// <summary>
        /// The selected client's first DP account number, filled from cached details by
        /// AccountSelectionCallBack and SetDPId. It is cleared to empty whenever the account or the
        /// watch item changes.
        /// </summary>
        public string DPAccountId
        {
            get { return _dpaccountid; }
            set
            {
                if (string.Equals(_dpaccountid, value, StringComparison.Ordinal))
                {
                    return;
                }
                _dpaccountid = value;
                OnPropertyChanged("DPAccountId");
            }
        }
        #endregion Binding and Command

        #region Constructor
        /// <summary>
        /// The lists and the map are created here before any binding reads them. SelectedTxnType is
        /// set only after TxnTypeList has items, so index 0 exists, and it starts as "FRESH". The
        /// window commands are left for SetTargetWin.
        /// </summary>
        public MFOrderEntryViewModel()
        {
            SchemeCodeList = new ObservableCollection<string>();
            TxnTypeList = new List<string>();
            TxnTypeList.Add("FRESH");
            TxnTypeList.Add("ADDITIONAL");

            cmdPlaceOrder = new RelayCommand(() =>
            {
                this.PlaceOrder();
            });

            this.cmdResetUI = new RelayCommand(() =>
            {
                this.ResetUi();
            });

            this.SelectedTxnType = TxnTypeList[0];
            PlaceOrderParamsMap = new Dictionary<int, OmsProtos.PlaceOrderParams>();
        }
        #endregion Constructor

        #region Member Functions
        /// <summary>
        /// Prefills the window from a watch list row: scrip, NAV, precision, amount and title.
        /// Amount takes the row's MinLotSize as it is, while OnScripSelection converts the scrip's
        /// MinLotSize through ConvertPaisaToRupees. The method does nothing when no window is
        /// attached.
        /// </summary>
        public void LoadFromWatchItem(MFWatchItem item)
        {
            if (this.targetwin != null)
            {
                this.targetwin.ScripSearchBox.SetExchTrdSym(item.Exchange, item.Token, true);
                this.NAV = item.NAV;
                this.QtyPrecision = item.QtyPrecision;
                this.CurrentWatchItem = item;
                this.Amount = item.MinLotSize;

                ScripData script= this.targetwin.ScripSearchBox.GetSelectedScrip();
                this.targetwin.Amttxt.SetTickSize(script);

                // DPAccountId is cleared before the client is read, so a previous client's DP
                // number does not remain. The client details request below refills it when its
                // final response calls SetDPId.
                this.DPAccountId = String.Empty;
                this.AccountId = this.targetwin.ClientSearchBox.GetSelectedClientId();
                this.WindowTitle = "Purchase Mutual Fund" + " - " + item.CompanyName;

                if (string.IsNullOrEmpty(this.AccountId) == false)
                {
                    // Sent with the current ReqSequence. A queued order is placed from the
                    // response only if PlaceOrderParamsMap still holds that number; otherwise the
                    // returned details are only stored.
                    ReqHandler.SendGetclientDetailsRequest(OnGetClientDetailsResp, this.ReqSequence, this.AccountId);
                }
            }
        }

        public void LoadfromHldings(HoldingsItem item)
        {
            if (this.targetwin != null)
            {
                this.targetwin.ScripSearchBox.SetExchTrdSym(item.Exchange, item.Token, true);
                this.SelectedTxnType="ADDITIONAL";
                // Scrip store keys are the exchange and token joined by '|'. For example, exchange
                // X and token 123 give "X|123". The order methods build the key the same way.
                MFWatchItem watchItem = MutualFundStores.scripstore.GetScripInfo(item.Exchange + "|" + item.Token);
                if (watchItem != null)
                {
                    this.Amount=watchItem.MinLotSize;
                }
            }
        }

        public void LoadfromOrderBook(MFOrderBookItem item)
        {
           // Prefills a new purchase from an order book row. The row's price becomes the amount
           // and the type is forced to FRESH, and the window stays in place-order mode because
           // IsModifyMode is not touched.
           if(this.targetwin != null)
            {
                this.targetwin.ScripSearchBox.SetExchTrdSym(item.Exchange, item.Token, true);
                this.SelectedTxnType = "FRESH";
                this.Amount = item.Price;
            }
        }
        /// <summary>
        /// Called when the scrip search box changes its selection. It makes sure scrip info has
        /// been requested once for the token, then sets the amount and title from the chosen scrip.
        /// </summary>
        public void OnScripSelection()
        {
            if (this.targetwin != null)
            {
                ScripData scripdata = this.targetwin.ScripSearchBox.GetSelectedScrip();
                // OrderStore.scripsmap serves as a record of tokens already requested. The token
                // is added right after the request, so selecting the same scrip again sends no
                // second request.
                if (scripdata != null && OrderStore.scripsmap.ContainsKey(scripdata.Token) == false)
                {
                    ReqHandler.Send_GetScripsInfoRequest(new OnResponse(MutualFundStores.scripstore.OnScripStoreInfoResponse), scripdata.Exchange, scripdata.Token, null, false);
                    OrderStore.scripsmap.Add(scripdata.Token, 0);
                }
                if (scripdata != null)
                {
                    this.CurrentScripInfo = scripdata;
                    this.targetwin.Amttxt.SetTickSize(this.CurrentScripInfo);
                    // The scrip's MinLotSize is converted with its precision and both multipliers,
                    // so the amount starts at the minimum lot value in rupees.
                    this.Amount = GeneralConvertor.ConvertPaisaToRupees(scripdata.MinLotSize, scripdata.PreciPoints, scripdata.Multiplier, scripdata.PriceMultiplier);
                    this.WindowTitle = "Purchase Mutual Fund" + " - " + this.CurrentScripInfo.CompanyName;

                }
            }
        }

        /// <summary>
        /// Runs when the account search box picks a client. It reads targetwin without a null
        /// check, so the window must already be attached.
        /// </summary>
        internal void AccountSelectionCallBack()
        {
            string accid = this.targetwin.ClientSearchBox.GetSelectedClientId();
            this.targetwin.ClientSearchBox.SetAccountHint(accid, Exchange);
            this.AccountId = accid;
            // With the sequence at 0, the request in the else branch only fetches and stores
            // details and places no queued order.
            this.ReqSequence = 0;
            this.DPAccountId = String.Empty;
            // Cached details supply the DP number at once. Otherwise the final response of the
            // fetch below fills it through SetDPId.
            if (EntityStore.ClientDetailsMap.ContainsKey(this.AccountId))
            {
                if (EntityStore.ClientDetailsMap[this.AccountId].DpAcctNums.Count > 0)
                    this.DPAccountId = EntityStore.ClientDetailsMap[this.AccountId].DpAcctNums[0];
            }
            else
            {
                // The account id is read from the search box again here; it is the same value just
                // stored in AccountId.
                ReqHandler.SendGetclientDetailsRequest(OnGetClientDetailsResp, this.ReqSequence, this.targetwin.ClientSearchBox.GetSelectedClientId());
            }
        }

        /// <summary>
        /// Public window reference, null until SetTargetWin is called. The load methods check it
        /// for null, while the order, validation and reset methods use it directly.
        /// </summary>
        public MFPurchaseOE targetwin;
        public void SetTargetWin(MFPurchaseOE win)
        {
            this.targetwin = win;
            // The lambdas read the targetwin field when they run, so they act on whichever window
            // is attached at that moment.
            this.cmdMinimizeOE = new RelayCommand(() =>
            {
                targetwin.WindowState = WindowState.Minimized;
            });

            this.cmdCloseOE = new RelayCommand(() =>
            {
                targetwin.Close();
            });
        }

        /// <summary>
        /// The single entry point for the place button. IsModifyMode is set by LoadModifyOrder and
        /// cleared by ResetUi.
        /// </summary>
        public void PlaceOrder()
        {
            if (this.IsModifyMode == false)
            {
                this.PlacePurchaseOrder();
            }
            else
            {
                PlacePurchaseModifyOrder();
            }
        }

        /// <summary>
        /// Sends a modification of CurrentObItem with a new quantity and price, both derived from
        /// Amount. Unlike a new purchase, it does not wait for client details.
        /// </summary>
        public void PlacePurchaseModifyOrder()
        {
            ScripData script = null;

            if (this.ValiDateUI() == false)
            {
                return;
            }
            OmsProtos.ModifyOrderParams req = new OmsProtos.ModifyOrderParams();
            // The order number text is converted to the numeric NorenOrdNum that identifies the
            // order to modify.
            req.NorenOrdNum = GeneralConvertor.GetULongValue(this.CurrentObItem.OrderNum);
            req.SrcUserId = MutualFundStores.NorenApi.GetUserId();
            req.OrdSrc = "TT";
            req.PriceType ="LMT";
            req.OrdDuration = "DAY";
            // ValiDateUI has already required a selected scrip, so script is used here without its
            // own null check.
            script= this.targetwin.ScripSearchBox.GetSelectedScrip();
            MFWatchItem item = MutualFundStores.scripstore.GetScripInfo(script.Exchange + "|" + script.Token);
            if (item == null)
            {
                MutualFundStores.uftactions.ShowMessageBox(null, "Scrip Info", "Scrip Info Not Found", ApiConstants.IconType.Information);
                return;
            }
            // Example: with NAV 20 and an Amount of 1000, the quantity comes from
            // GetPurchaseQtyToFill using the scrip's precision. The price field carries the same
            // 1000 converted to paisa for this scrip.
            req.QtyToFill=MutualFundUtils.GetPurchaseQtyToFill(item.NAV, item.QtyPrecision, this.Amount);
            req.PriceToFill = GeneralConvertor.ConvertRupeesToPaisa(this.Amount, script);
            string infomsg = "Modify Purchase Mutual Fund :" + CurrentObItem.OrderNum + " " + CurrentObItem.TradingSymbol +
               " Quantity :" + req.QtyToFill.ToString() + " DP Trans :" + CurrentObItem.DpTrans;
            // The request is sent, and the window is reset and closed at once.
            // OnModidyOrderResponse has an empty body, so nothing here reacts to the result.
            OrderHandler.ModifyMFOrder(OnModidyOrderResponse, req, infomsg);
            ResetUi();
            this.targetwin.Close();
        }

        /// <summary>
        /// Builds a buy order from the window and queues it rather than sending it. The order goes
        /// out only after client details for the account come back, because its DP transaction type
        /// depends on those details.
        /// </summary>
        public void PlacePurchaseOrder()
        {
            OmsProtos.PlaceOrderParams placeorder = new OmsProtos.PlaceOrderParams();
            ScripData scripdata = this.targetwin.ScripSearchBox.GetSelectedScrip();

            // Both checks must pass. When no scrip is selected, this method returns without
            // showing a message of its own.
            if ((scripdata != null) && ValiDateUI())
            {
                MFWatchItem item = MutualFundStores.scripstore.GetScripInfo(scripdata.Exchange + "|" + scripdata.Token);
                if (item != null)
                {
                    placeorder.TradingSymbol = scripdata.TradingSymbol;
                    placeorder.ExchSeg = scripdata.Exchange;
                    // These fixed codes are set on every new purchase. DpTrans is left unset here
                    // and is filled later in SendPlaceOrderRequest.
                    placeorder.TransType = "B";
                    placeorder.PriceType = "LMT";
                    placeorder.Product = "C";
                    placeorder.OrdDuration = "DAY";
                    placeorder.AcctId = this.targetwin.ClientSearchBox.GetSelectedClientId();
                    placeorder.UserId = MutualFundStores.uftactions.GetLoggedInUser();
                    placeorder.OrdSrc = "TT";
                    placeorder.CustFirm = "C";
                    placeorder.QtyToFill = MutualFundUtils.GetPurchaseQtyToFill(item.NAV, item.QtyPrecision, this.Amount);
                    placeorder.PriceToFill = GeneralConvertor.ConvertRupeesToPaisa(this.Amount, scripdata);

                    placeorder.OrdRemarks = this.targetwin.RemarksTxt.Text;
                    placeorder.AccessType = "TT";
                    placeorder.PurchseType= this.SelectedTxnType;
                    placeorder.KycStatus = true;

                    // The sequence is incremented before use, so queued orders start at 1. This
                    // keeps 0 free to mean "no pending order" in OnGetClientDetailsResp.
                    // AccountSelectionCallBack resets the sequence to 0, so later numbers can
                    // repeat. A number still pending is passed over for the next free one.
                    this.ReqSequence++;
                    // The loop leaves ReqSequence on a free key, so the Add below cannot fail on a
                    // duplicate.
                    while (PlaceOrderParamsMap.ContainsKey(this.ReqSequence))
                    {
                        this.ReqSequence++;
                    }
                    if (PlaceOrderParamsMap.ContainsKey(this.ReqSequence) == false)
                    {
                        PlaceOrderParamsMap.Add(this.ReqSequence, placeorder);
                        // The actual placement waits for this response. OnGetClientDetailsResp
                        // reads the sequence back and calls SendPlaceOrderRequest with the
                        // returned details. Details are fetched for every new order, even when a
                        // cached copy exists.
                        ReqHandler.SendGetclientDetailsRequest(OnGetClientDetailsResp, this.ReqSequence, this.targetwin.ClientSearchBox.GetSelectedClientId());
                    } 
                    // The window is reset and closed before the order is really sent. The queued
                    // params stay in PlaceOrderParamsMap until the response arrives.
                    ResetUi();
                    this.targetwin.Close();
                }
                else
                {
                    MutualFundStores.uftactions.ShowMessageBox(null, "Scrip Info", "Scrip Info Not Found", ApiConstants.IconType.Information);
                }
            }
        }

        /// <summary>
        /// Returns the window to new-purchase mode with an empty amount and remarks, and keeps the
        /// current account selected. It does not touch PlaceOrderParamsMap or ReqSequence, so
        /// orders still waiting for client details go out after a reset.
        /// </summary>
        public void ResetUi()
        {
            this.AllowModify = true;
            this.PlaceBtnText = "Place Order";
            this.IsModifyMode = false;
            this.SelectedTxnType = TxnTypeList[0];
            this.Amount = 0;
            this.WindowTitle = "Purchase Mutual Fund";
            this.targetwin.RemarksTxt.Text = string.Empty;
            this.targetwin.ClientSearchBox.SetAccountId(this.AccountId, true);
        }

        /// <summary>
        /// Checks the scrip, account, transaction type and amount, in that order, and stops at the
        /// first failure. Only the transaction type message is shown from this method; the other
        /// checks receive the window or a message text to report with.
        /// </summary>
        public bool ValiDateUI()
        {
            ScripData scripdata = null;
            if (this.targetwin.ScripSearchBox.IsScripSelected(null, "Please Select Trading Symbol") == false)
            {
                return false;
            }
            if (this.targetwin.ClientSearchBox.IsAccountIdSelected(this.targetwin) == false)
            {
                return false;
            }
            if (string.IsNullOrEmpty(this.SelectedTxnType) == true)
            {
                this.targetwin.ComboTxnType.Focus();
                MutualFundStores.uftactions.ShowMessageBox(null, "Invalid Input", "Please Select Txn Type", ApiConstants.IconType.Information);
                return false;
            }
            scripdata = this.targetwin.ScripSearchBox.GetSelectedScrip();
            // Amount is passed as text through double.ToString, which uses the current culture's
            // formatting.
            if (MutualFundStores.uftactions.ORD_ValidatePrice(this.Amount.ToString(), scripdata, this.targetwin.Amttxt, targetwin, "Amount") == false)
                return false;

            return true;
        }

        /// <summary>
        /// Switches the window into modify mode for an order book row and fills every field from
        /// it. The row is kept in CurrentObItem for PlacePurchaseModifyOrder. The field assignments
        /// below happen even when no window is attached.
        /// </summary>
        public void LoadModifyOrder(MFOrderBookItem item)
        {
            this.AllowModify = false;
            this.IsModifyMode = true;
            this.CurrentObItem = item;
            this.PlaceBtnText = "Modify Order";
            if (this.targetwin != null)
            {
                this.targetwin.ScripSearchBox.SetExchTrdSym(item.Exchange, item.Token, false);
                this.targetwin.ClientSearchBox.SetAccountId(item.Account);
            }
            this.Folio = item.FolioNo;
            this.EUIN=item.EUIN;
            this.SelectedKYC=item.kycstatus;
            this.Amount = item.Price;
            this.SelectedTxnType = item.PurchaseType;
            // Any code other than "P" or "N", including null, maps to CDSL. For example, "C" gives
            // CDSL.
            if (item.DpTrans == "P")
            {
                this.SelectedTxnMode = "PHYSICAL";
            }
           else if(item.DpTrans == "N")
            {
                this.SelectedTxnMode = "NSDL";
            }
            else
            {
                this.SelectedTxnMode = "CDSL";
            }
            this.WindowTitle = "Modify Mutual Fund";
        }

        /// <summary>
        /// Sends the order queued under sequence, once the client details for its account have
        /// arrived. A sequence that is no longer in the map is ignored.
        /// </summary>
        public void SendPlaceOrderRequest(int sequence, OmsProtos.ClientDetails details)
        {
            OmsProtos.PlaceOrderParams orderParam = null;
            string info;

            if (PlaceOrderParamsMap.ContainsKey(sequence))
            {
                orderParam = PlaceOrderParamsMap[sequence];
                // A first DP number that is a single space counts as no DP number.
                if ((details.DpAcctNums.Count > 0) && (details.DpAcctNums[0] != " "))
                {
                    // The first character of the first DP number decides the type. A number
                    // starting with '1' gives "CDSL", and one starting with a letter such as 'I'
                    // gives "NSDL".
                    if (char.IsDigit(details.DpAcctNums[0][0]) == true)
                    {
                        orderParam.DpTrans = "CDSL";
                        info = "Place MF Order for Mutual Fund :" + orderParam.TradingSymbol +
                       " Quantity :" + orderParam.QtyToFill.ToString() + " DP Trans :" + orderParam.DpTrans;  
                        OrderHandler.PlaceMFOrder(OnPlaceOrderResponse, orderParam, info);
                    }
                    else
                    {
                        orderParam.DpTrans = "NSDL";
                        info = "Place MF Order for Mutual Fund :" + orderParam.TradingSymbol +
                       " Quantity :" + orderParam.QtyToFill.ToString() + " DP Trans :" + orderParam.DpTrans;   
                        OrderHandler.PlaceMFOrder(OnPlaceOrderResponse, orderParam, info);
                    }
                }
                else
                {
                    MutualFundStores.uftactions.AddLog("Could not purchase mutual fund because DP Id not found for the Account :" + details.AcctId, "REQUEST", ApiConstants.LogMsgType.ERROR);
                    MutualFundStores.uftactions.ShowMessageBox(null, "Purchase", "Could not purchase mutual fund because DP Id not found for the Account :" + details.AcctId, ApiConstants.IconType.Information);
                    // Dropping the cached details makes the next account selection fetch them
                    // again instead of reusing a record with no DP number.
                    EntityStore.ClientDetailsMap.Remove(details.AcctId);
                }
                // The entry is removed on both branches, so each queued order is handled once. A
                // later response carrying the same sequence finds nothing.
                PlaceOrderParamsMap.Remove(sequence);
            }
        }

        /// <summary>
        /// Fills DPAccountId with the first DP number of the current account's cached details. When
        /// the list is empty, DPAccountId keeps its value; when the list is null, the cached entry
        /// is discarded so it will be fetched again.
        /// </summary>
        public void SetDPId()
        {
            if (EntityStore.ClientDetailsMap.ContainsKey(this.AccountId))
            {
                OmsProtos.ClientDetails details = EntityStore.ClientDetailsMap[this.AccountId];
                if (details.DpAcctNums != null)
                {
                    if (details.DpAcctNums.Count > 0)
                        this.DPAccountId = details.DpAcctNums[0];
                }
                else
                {
                    EntityStore.ClientDetailsMap.Remove(this.AccountId);
                }
            }
        }

        #endregion Member Functions

        #region New Functions
        /// <summary>
        /// The cast gives null for any other message type. Dispatcher.Invoke runs the body
        /// synchronously on the UI thread. Partial responses build the acknowledgement message, and
        /// the final one checks the payload for an error code.
        /// </summary>
        public void OnPlaceOrderResponse(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            OmsProtos.OrderAck ordack = Response as OmsProtos.OrderAck;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (!IsEndofResp)
                {
                    MutualFundUtils.BuildOrderAckMsg(ordack);
                }
                else
                {
                    MutualFundUtils.CheckForErrCode(Payload, "ORDER");
                }
            });
        }

        /// <summary>
        /// Handles every client details request made by this class. A non-zero echoed sequence
        /// means an order is waiting, and 0 means the request was only a refresh. The body runs on
        /// the UI thread through Dispatcher.Invoke, where the stores and bound properties are
        /// updated.
        /// </summary>
        public void OnGetClientDetailsResp(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            int reqsequence = 0;
            OmsProtos.ClientDetails clientDetails = Response as OmsProtos.ClientDetails;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (EchoBack != null)
                {
                    // EchoBack holds the sequence as ASCII text. For example, the bytes of "3"
                    // give 3, which selects order 3 in PlaceOrderParamsMap.
                    reqsequence = GeneralConvertor.GetIntValue(System.Text.Encoding.ASCII.GetString(EchoBack));
                }

                if (!IsEndofResp)
                {
                   
                    if (clientDetails != null)
                    {
                        // The queued order is sent before the details are handed to
                        // AddtoClientDetailsMap, so it uses the details from this response rather
                        // than an older cached copy.
                        if (reqsequence != 0)
                        {
                            SendPlaceOrderRequest(reqsequence, clientDetails);
                        }

                        MutualFundStores.entitystore.AddtoClientDetailsMap(clientDetails);
                    }

                }
                else
                {
                    // At the end of the stream, the cached details for the account now selected
                    // fill DPAccountId. That account may differ from the one a queued order was
                    // built for.
                    this.SetDPId();
                    MutualFundStores.uftactions.AddLog("Response received for Get Client Details", "REQUEST", ApiConstants.LogMsgType.SUCCESS);
                }
            });
        }

        /// <summary>
        /// Marshals onto the UI thread but does nothing there, so modify results are not shown by
        /// this handler.
        /// </summary>
        public void OnModidyOrderResponse(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
            });

        }


        #endregion New Functions

    }
}
