/*
 * Backs a window that redeems mutual fund units: it holds the bound form state, fills it from a
 * holding, an order-book row or an order being modified, validates it, and sends the order. A
 * modification goes straight to OrderHandler.ModifyMFOrder. A new redemption is held back: the
 * built PlaceOrderParams is stored in RedeemPlaceOrderParamsMap under a fresh sequence number, and
 * a client-details request is sent with that number. OnGetClientDetailsResp reads the number back
 * from the echoed bytes and calls SendPlaceOrderRequest, which picks the DpTrans value from the
 * account's first DP number before placing the order. SetTargetWin must run before nearly every
 * other member, because they reach into targetwin without checking it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Media;
using SyreVex;
using OmsProtos;
using ProtoBuf;

namespace MutualFundPlugin
{
    public partial class MFRedeemOEViewModel : BaseViewModel
    {
        /// <summary>
        /// Exchange value passed to ClientSearchBox.SetAccountId and SetAccountHint when an account
        /// is set from a holding, an order-book row or a selection.
        /// </summary>
        public string Exchange = "BSTAR";
        private RelayCommand _cmdPlaceOrder;
        private RelayCommand _cmdResetUI;
        private RelayCommand _cmdMinimizeOE;
        private RelayCommand _cmdCloseOE;
        /// <summary>
        /// Window this model drives, set by SetTargetWin; most methods dereference it directly.
        /// </summary>
        public MFRedeemOEWin targetwin;
        private List<string> _buysellOptionList;
        private string _transType;
        public string _placebtntxt = "Place Order";
        public string _folio;
        private List<string> _kycList;
        public string _selectedkyc;
        public string _subbrarncode;
        private ObservableCollection<string> _schemecodeList;
        public bool _allowmodify = true;
        public string _selectedschemecode;
        private List<string> _allUnitsList;
        public string _selectedunit;
        public string _subBrCode;
        private List<string> _txnTypeList;
        public string _txntype;
        /// <summary>
        /// Backs QtyPrice, which holds a unit quantity or a rupee amount depending on IsQty and
        /// IsAmount.
        /// </summary>
        public double _qty;
        private List<string> _euindecllist;
        public string _selectedeuindecl;
        private List<string> _txnModeList;
        public string _selectedtxnmode;
        public string _euin;
        private List<string> _dpcList;
        private string _selectedDPC;
        private bool _isminredemption = false;
        private ScripData _scripInfo;
        /// <summary>
        /// Backs IsAllRedeem; when true, orders go out with zero quantity and price and validation
        /// skips the quantity check.
        /// </summary>
        public bool _isallredeem = false;
        private bool _ismodifymode;
        private MFOrderBookItem _currentobitem;
        private double _nav;
        private long _qtyprecision;
        /// <summary>
        /// IsQty and IsAmount are separate flags; callers such as ResetUi and LoadModifyOrder set
        /// both so only one is true.
        /// </summary>
        public bool _isamount = false;
        public string _qtypricelabel;
        /// <summary>
        /// Pending redemptions keyed by request sequence, waiting for the client-details reply that
        /// supplies the DP number.
        /// </summary>
        private Dictionary<int, PlaceOrderParams> _placeOrderParamsMap;
        /// <summary>
        /// Last sequence handed out by PlaceRedeemOrder; 0 means a lookup with no order attached.
        /// </summary>
        private int _recvsequence;
        /// <summary>
        /// Holding the form was loaded from; SetQty recomputes the available quantity from it.
        /// </summary>
        private HoldingsItem _holdingsItem;
        public bool _isqty = true;
        string _title = "Redeem Mutual Fund";
        /// <summary>
        /// Starts as the sell colour, since this window only sells.
        /// </summary>
        private Brush _ordercolor = MutualFundConstants.CLR_SELL;
        private string _accountId;
        /// <summary>
        /// First DP account number of the selected account, or empty when none is known yet.
        /// </summary>
        private string _dpAccountId = string.Empty;

        /// <summary>
        /// Builds the transaction-type list and the place and reset commands; the minimize and
        /// close commands need the window, so SetTargetWin creates them instead.
        /// </summary>
        public MFRedeemOEViewModel()
        {
            TxnTypeList = new List<string>();
            TxnTypeList.Add("FRESH");
            TxnTypeList.Add("ADDITIONAL");


            cmdPlaceOrder = new RelayCommand(() =>
            {
                PlaceOrder();
            }
            );
            cmdResetUI = new RelayCommand(() =>
            {
                ResetUi();
            }
            );
            // ResetUi also falls back to TxnTypeList[0], so "FRESH" must stay first.
            SelectedTxnType = TxnTypeList[0];
            // Created once here; entries are removed only by SendPlaceOrderRequest once their
            // reply arrives.
            RedeemPlaceOrderParamsMap = new Dictionary<int, PlaceOrderParams>();
        }
        
        /// <summary>
        /// Like every property in this class, the setter returns early on an equal value, so
        /// bindings get PropertyChanged only on a real change; strings compare ordinally, doubles,
        /// longs and bools with ==, other types with Equals.
        /// </summary>
        public RelayCommand cmdPlaceOrder
        {
            get
            {
                return _cmdPlaceOrder;
            }
            set
            {
                if (Equals(_cmdPlaceOrder, value))
                    return;

                _cmdPlaceOrder = value;
                OnPropertyChanged("cmdPlaceOrder");
            }
        }

        public RelayCommand cmdResetUI
        {
            get
            {
                return _cmdResetUI;
            }
            set
            {
                if (Equals(_cmdResetUI, value))
                    return;

                _cmdResetUI = value;
                OnPropertyChanged("cmdResetUI");
            }
        }

        public RelayCommand cmdMinimizeOE
        {
            get
            {
                return _cmdMinimizeOE;
            }
            set
            {
                if (Equals(_cmdMinimizeOE, value))
                    return;

                _cmdMinimizeOE = value;
                OnPropertyChanged("cmdMinimizeOE");
            }
        }

        public RelayCommand cmdCloseOE
        {
            get
            {
                return _cmdCloseOE;
            }
            set
            {
                if (Equals(_cmdCloseOE, value))
                    return;

                _cmdCloseOE = value;
                OnPropertyChanged("cmdCloseOE");
            }
        }

        public List<string> BuySellList
        {
            get
            {
                return _buysellOptionList;
            }
            set
            {
                if (Equals(_buysellOptionList, value))
                    return;

                _buysellOptionList = value;
                OnPropertyChanged("BuySellList");
            }
        }

        public string SelectedTransType
        {
            get
            {
                return _transType;
            }
            set
            {
                if (String.Equals(_transType, value, StringComparison.Ordinal))
                    return;

                _transType = value;
                OnPropertyChanged("SelectedTransType");
            }
        }

        public string Folio
        {
            get
            {
                return _folio;
            }
            set
            {
                if (String.Equals(_folio, value, StringComparison.Ordinal))
                    return;

                _folio = value;
                OnPropertyChanged("Folio");
            }
        }
     
        public List<string> KYCList
        {
            get
            {
                return _kycList;
            }
            set
            {
                if (Equals(_kycList, value))
                    return;

                _kycList = value;
                OnPropertyChanged("KYCList");
            }
        }

        public string SelectedKYC
        {
            get
            {
                return _selectedkyc;
            }
            set
            {
                if (String.Equals(_selectedkyc, value, StringComparison.Ordinal))
                    return;

                _selectedkyc = value;
                OnPropertyChanged("SelectedKYC");
            }
        }
        
        public string SubBrARNCode
        {
            get
            {
                return _subbrarncode;
            }
            set
            {
                if (String.Equals(_subbrarncode, value, StringComparison.Ordinal))
                    return;

                _subbrarncode = value;
                OnPropertyChanged("SubBrARNCode");
            }
        }

        public ObservableCollection<string> SchemeCodeList
        {
            get
            {
                return _schemecodeList;
            }
            set
            {
                if (Equals(_schemecodeList, value))
                    return;

                _schemecodeList = value;
                OnPropertyChanged("SchemeCodeList");
            }
        }

        public string SelectedSchemeCode
        {
            get
            {
                return _selectedschemecode;
            }
            set
            {
                if (String.Equals(_selectedschemecode, value, StringComparison.Ordinal))
                    return;

                _selectedschemecode = value;
                OnPropertyChanged("SelectedSchemeCode");
            }
        }

        public List<string> AllUnitsList
        {
            get
            {
                return _allUnitsList;
            }
            set
            {
                if (Equals(_allUnitsList, value))
                    return;

                _allUnitsList = value;
                OnPropertyChanged("AllUnitsList");
            }
        }

        public string SelectedUnit
        {
            get
            {
                return _selectedunit;
            }
            set
            {
                if (String.Equals(_selectedunit, value, StringComparison.Ordinal))
                    return;

                _selectedunit = value;
                OnPropertyChanged("SelectedUnit");
            }
        }
        
        public string SubBrCode
        {
            get
            {
                return _subBrCode;
            }
            set
            {
                if (String.Equals(_subBrCode, value, StringComparison.Ordinal))
                    return;

                _subBrCode = value;
                OnPropertyChanged("SubBrCode");
            }
        }

        public List<string> TxnTypeList
        {
            get
            {
                return _txnTypeList;
            }
            set
            {
                if (Equals(_txnTypeList, value))
                    return;

                _txnTypeList = value;
                OnPropertyChanged("TxnTypeList");
            }
        }

        public string SelectedTxnType
        {
            get
            {
                return _txntype;
            }
            set
            {
                if (String.Equals(_txntype, value, StringComparison.Ordinal))
                    return;

                _txntype = value;
                OnPropertyChanged("SelectedTxnType");
            }
        }

        /// <summary>
        /// Whether this is units or rupees depends on IsQty and IsAmount, and it is ignored when
        /// IsAllRedeem is true.
        /// </summary>
        public double QtyPrice
        {
            get
            {
                return _qty;
            }
            set
            {
                if (_qty == value)
                    return;

                _qty = value;
                OnPropertyChanged("QtyPrice");
            }
        }

        public List<string> EUINDeclList
        {
            get
            {
                return _euindecllist;
            }
            set
            {
                if (Equals(_euindecllist, value))
                    return;

                _euindecllist = value;
                OnPropertyChanged("EUINDeclList");
            }
        }

        public string SelectedEUINDecl
        {
            get
            {
                return _selectedeuindecl;
            }
            set
            {
                if (String.Equals(_selectedeuindecl, value, StringComparison.Ordinal))
                    return;

                _selectedeuindecl = value;
                OnPropertyChanged("SelectedEUINDecl");
            }
        }

        public List<string> TxnModeList
        {
            get
            {
                return _txnModeList;
            }
            set
            {
                if (Equals(_txnModeList, value))
                    return;

                _txnModeList = value;
                OnPropertyChanged("TxnModeList");
            }
        }

        public string SelectedTxnMode
        {
            get
            {
                return _selectedtxnmode;
            }
            set
            {
                if (String.Equals(_selectedtxnmode, value, StringComparison.Ordinal))
                    return;

                _selectedtxnmode = value;
                OnPropertyChanged("SelectedTxnMode");
            }
        }

        public string EUIN
        {
            get
            {
                return _euin;
            }
            set
            {
                if (String.Equals(_euin, value, StringComparison.Ordinal))
                    return;

                _euin = value;
                OnPropertyChanged("EUIN");
            }
        }

        public List<string> DPCList
        {
            get
            {
                return _dpcList;
            }
            set
            {
                if (Equals(_dpcList, value))
                    return;

                _dpcList = value;
                OnPropertyChanged("DPCList");
            }
        }

        public string SelectedDPC
        {
            get
            {
                return _selectedDPC;
            }
            set
            {
                if (String.Equals(_selectedDPC, value, StringComparison.Ordinal))
                    return;

                _selectedDPC = value;
                OnPropertyChanged("SelectedDPC");
            }
        }

        public bool IsMinRedemption
        {
            get
            {
                return _isminredemption;
            }
            set
            {
                if (_isminredemption == value)
                    return;

                _isminredemption = value;
                OnPropertyChanged("IsMinRedemption");
            }
        }

        public ScripData CurrentScripInfo
        {
            get
            {
                return _scripInfo;
            }
            set
            {
                if (Equals(_scripInfo, value))
                    return;

                _scripInfo = value;
                OnPropertyChanged("CurrentScripInfo");
            }
        }

        public string PlaceBtnText
        {
            get
            {
                return _placebtntxt;
            }
            set
            {
                if (String.Equals(_placebtntxt, value, StringComparison.Ordinal))
                    return;

                _placebtntxt = value;
                OnPropertyChanged("PlaceBtnText");
            }
        }
        
        public bool AllowModify
        {
            get
            {
                return _allowmodify;
            }
            set
            {
                if (_allowmodify == value)
                    return;

                _allowmodify = value;
                OnPropertyChanged("AllowModify");
            }
        }
        /// <summary>
        /// Changing this flag enables or disables the window's quantity box, so targetwin must be
        /// set before the value changes.
        /// </summary>
        public bool IsAllRedeem
        {
            get
            {
                return _isallredeem;
            }
            set
            {
                if (_isallredeem == value)
                    return;

                _isallredeem = value;

                if(_isallredeem)
                {
                    // A full redemption sends zero quantity, so the box is locked to keep a typed
                    // value from looking meaningful.
                    targetwin.Qtytxt.IsEnabled = false;
                }

                else
                {
                    targetwin.Qtytxt.IsEnabled = true;
                }



                OnPropertyChanged("IsAllRedeem");
            }
        }


        public bool IsModifyMode
        {
            get
            {
                return _ismodifymode;
            }
            set
            {
                if (_ismodifymode == value)
                    return;

                _ismodifymode = value;
                OnPropertyChanged("IsModifyMode");
            }
        }

        public MFOrderBookItem CurrentObItem
        {
            get
            {
                return _currentobitem;
            }
            set
            {
                if (Equals(_currentobitem, value))
                    return;

                _currentobitem = value;
                OnPropertyChanged("CurrentObItem");
            }
        }

        public double NAV
        {
            get
            {
                return _nav;
            }
            set
            {
                if (_nav == value)
                    return;

                _nav = value;
                OnPropertyChanged("NAV");
            }
        }

        public long QtyPrecision
        {
            get
            {
                return _qtyprecision;
            }
            set
            {
                if (_qtyprecision == value)
                    return;

                _qtyprecision = value;
                OnPropertyChanged("QtyPrecision");
            }
        }

        public string WindowTitle
        {
            get
            {
                return _title;
            }
            set
            {
                if (String.Equals(_title, value, StringComparison.Ordinal))
                    return;

                _title = value;
                OnPropertyChanged("WindowTitle");
            }
        }

        public Brush OE_Color
        {
            get
            {
                return _ordercolor;
            }
            set
            {
                if (Equals(_ordercolor, value))
                    return;

                _ordercolor = value;
                OnPropertyChanged("OE_Color");
            }
        }

        public bool IsQty
        {
            get
            {
                return _isqty;
            }
            set
            {
                if (_isqty == value)
                    return;

                _isqty = value;
                // Only switching on sets the label; switching off leaves the label to whatever
                // IsAmount sets.
                if(IsQty)
                {
                    QtyPricelabel = "Qty";
                }
                OnPropertyChanged("IsQty");
            }
        }

        public bool IsAmount
        {
            get
            {
                return _isamount;
            }
            set
            {
                if (_isamount == value)
                    return;

                _isamount = value;
                // Switching to amount clears QtyPrice so a unit count is not reused as rupees;
                // anything that loads an amount must assign QtyPrice after this flag.
                if (IsAmount)
                {
                    QtyPricelabel = "Amount";
                    QtyPrice = 0.0;
                }
                OnPropertyChanged("IsAmount");
            }
        }

        public string QtyPricelabel
        {
            get
            {
                return _qtypricelabel;
            }
            set
            {
                if (String.Equals(_qtypricelabel, value, StringComparison.Ordinal))
                    return;

                _qtypricelabel = value;
                OnPropertyChanged("QtyPricelabel");
            }
        }

        public Dictionary<int, PlaceOrderParams> RedeemPlaceOrderParamsMap
        {
            get
            {
                return _placeOrderParamsMap;
            }
            set
            {
                if (Equals(_placeOrderParamsMap, value))
                    return;

                _placeOrderParamsMap = value;
                OnPropertyChanged("RedeemPlaceOrderParamsMap");
            }
        }

        public int ReqSequence
        {
            get
            {
                return _recvsequence;
            }
            set
            {
                if (_recvsequence == value)
                    return;

                _recvsequence = value;
                OnPropertyChanged("ReqSequence");
            }
        }

        public HoldingsItem currentholdingitem
        {
            get
            {
                return _holdingsItem;
            }
            set
            {
                if (Equals(_holdingsItem, value))
                    return;

                _holdingsItem = value;
                OnPropertyChanged("currentholdingitem");
            }
        }

        public string AccountId
        {
            get
            {
                return _accountId;
            }
            set
            {
                if (String.Equals(_accountId, value, StringComparison.Ordinal))
                    return;

                _accountId = value;
                OnPropertyChanged("AccountId");
            }
        }

        public string DPAccountId { get => _dpAccountId; set { if (String.Equals(_dpAccountId, value, StringComparison.Ordinal)) return; _dpAccountId = value; OnPropertyChanged("DPAccountId"); } }

        /// <summary>
        /// Routes the place command: LoadModifyOrder sets IsModifyMode and ResetUi clears it, so
        /// the same button either modifies or places.
        /// </summary>
        public void PlaceOrder()
        {
            if (IsModifyMode)
            {
                PlaceRedeemModifyOrder();
            }
            else
            {
                PlaceRedeemOrder();
            }
        }

        /// <summary>
        /// Takes the scrip chosen in the search box and shows its company name in the title; with
        /// no window or no selection nothing changes.
        /// </summary>
        public void OnScripSelection()
        {
            if (targetwin != null)
            {
                ScripData scripdata = targetwin.ScripSearchBox.GetSelectedScrip();

                if (scripdata != null)
                {
                    CurrentScripInfo = scripdata;
                    WindowTitle = "Redeem Mutual Fund - " + CurrentScripInfo.CompanyName;
                }
            }
        }

        /// <summary>
        /// Sends a change to the order in CurrentObItem, using its order number, with the same
        /// quantity and price rules as a new redemption.
        /// </summary>
        public void PlaceRedeemModifyOrder()
        {
            ScripData scripdata = null;
            if (ValiDateUI())
            {
                ModifyOrderParams modifyOrder = new ModifyOrderParams();
                modifyOrder.NorenOrdNum = GeneralConvertor.GetULongValue(CurrentObItem.OrderNum);
                modifyOrder.SrcUserId = MutualFundStores.NorenApi.GetUserId();
                modifyOrder.OrdSrc = "TT";
                modifyOrder.PriceType = "LMT";
                modifyOrder.OrdDuration = "DAY";
                // ValiDateUI already checked that a scrip is selected; this guards the lookup key
                // built from exchange and token.
                scripdata = targetwin.ScripSearchBox.GetSelectedScrip();
                if (scripdata == null)
                {
                    return;
                }
                // The scrip store is keyed as "Exchange|Token"; without a cached entry there is no
                // NAV or precision to convert with.
                MFWatchItem watchitem = MutualFundStores.scripstore.GetScripInfo(scripdata.Exchange + "|" + scripdata.Token);
                if (watchitem == null)
                {
                    MutualFundStores.uftactions.ShowMessageBox(null, "Scrip Info", "Scrip Info Not Found", ApiConstants.IconType.Error);
                    return;
                }

                if (IsAllRedeem)
                {
                    modifyOrder.QtyToFill = 0;
                    modifyOrder.PriceToFill = 0;
                }
                else if (IsQty)
                {
                    // Units are scaled to an integer count by QtyPrecision through decimal: 0.29
                    // units at precision 100 gives 29, whereas double arithmetic gives
                    // 28.999999999999996, which truncates to 28.
                    modifyOrder.QtyToFill = (long)((decimal)QtyPrice * (decimal)watchitem.QtyPrecision);
                    modifyOrder.PriceToFill = MutualFundUtils.GetRedeemPriceToFill(watchitem.NAV, (long)watchitem.PricePrecision, QtyPrice, scripdata);
                }
                else if (IsAmount)
                {
                    // In amount mode the quantity comes from NAV and the amount, and the rupee
                    // amount becomes the price.
                    modifyOrder.QtyToFill = MutualFundUtils.GetPurchaseQtyToFill(watchitem.NAV, watchitem.QtyPrecision, QtyPrice);
                    modifyOrder.PriceToFill = GeneralConvertor.ConvertRupeesToPaisa(QtyPrice, scripdata);
                }
                string logmsg = "Modify Redeem Mutual Fund :" + CurrentObItem.OrderNum + "  " + CurrentObItem.TradingSymbol + " Quantity :" +
                    modifyOrder.QtyToFill + " DP Trans :" + CurrentObItem.DpTrans;
                // The reply is not awaited; the form is reset and closed right after sending.
                OrderHandler.ModifyMFOrder(OnModidyOrderResponse, modifyOrder, logmsg);
                ResetUi();
                targetwin.Close();
            }
        }

        /// <summary>
        /// Fills the form from a holding: scrip, account, DP number and the full available quantity
        /// as the default.
        /// </summary>
        public void LoadFromHoldings(HoldingsItem holdingsItem)
        {
            if (targetwin != null)
            {
                currentholdingitem = holdingsItem;

                AccountId = holdingsItem.AccountId;
                targetwin.ScripSearchBox.SetExchTrdSym(holdingsItem.Exchange, holdingsItem.Token, true);
                targetwin.ClientSearchBox.SetAccountId(holdingsItem.AccountId, false, Exchange);
                // A lookup started here carries sequence 0, so its reply only caches client
                // details and never sends a stored order.
                ReqSequence = 0;
                DPAccountId = string.Empty;
                // Cached client details give the DP number at once; otherwise the reply fills it
                // later through SetDPId.
                if (EntityStore.ClientDetailsMap.ContainsKey(holdingsItem.AccountId))
                {
                    if (EntityStore.ClientDetailsMap[holdingsItem.AccountId].DpAcctNums.Count > 0)
                    {
                        DPAccountId = EntityStore.ClientDetailsMap[holdingsItem.AccountId].DpAcctNums[0];
                    }
                }
                else
                {
                    ReqHandler.SendGetclientDetailsRequest(OnGetClientDetailsResp, ReqSequence, holdingsItem.AccountId);
                }

                WindowTitle = "Redeem Mutual Fund - " + holdingsItem.CompanyName;
            }
            // Available units are the sum of the holding buckets minus what is already used, e.g.
            // 10 + 5 + 2 + 3 − 4 = 16; this runs even when no window is set.
            double selectedholdingsqty = holdingsItem.HoldingQty + holdingsItem.DPHoldingsQty
                + holdingsItem.BenHoldingsQty + holdingsItem.UnPledgedQty - holdingsItem.UsedQty;
            QtyPrice = selectedholdingsqty;
        }
        /// <summary>
        /// Fills the form from an existing order for a fresh redemption, not a modification. The
        /// lookup uses sequence 0, so its response sends no queued order.
        /// </summary>
        public void LoadfromOrderBook(MFOrderBookItem item)
        {
            // Unlike LoadFromHoldings, DPAccountId is not cleared first, so an earlier value stays
            // when the cached account has no DP numbers.
            if (targetwin != null)
            {
                targetwin.ScripSearchBox.SetExchTrdSym(item.Exchange, item.Token, true);
                SelectedTxnType = "FRESH";
                QtyPrice = item.Quantity;

                targetwin.ClientSearchBox.SetAccountId(item.Account, false, Exchange);
                AccountId = item.Account;

                if (EntityStore.ClientDetailsMap.ContainsKey(item.Account))
                {
                    if (EntityStore.ClientDetailsMap[item.Account].DpAcctNums.Count > 0)
                    {
                        DPAccountId = EntityStore.ClientDetailsMap[item.Account].DpAcctNums[0];
                    }
                }
                else
                {
                    ReqHandler.SendGetclientDetailsRequest(OnGetClientDetailsResp, 0, item.Account);
                }
            }
        }

        /// <summary>
        /// Runs when the user picks an account: it clears the old DP number and either takes the
        /// first cached one or starts a sequence-0 lookup, whose final reply fills it through
        /// SetDPId.
        /// </summary>
        internal void AccountSelectionCallBack()
        {
            string accid = targetwin.ClientSearchBox.GetSelectedClientId();
            targetwin.ClientSearchBox.SetAccountHint(accid, Exchange);
            AccountId = accid;
            DPAccountId = string.Empty;
            if (EntityStore.ClientDetailsMap.ContainsKey(AccountId))
            {
                if (EntityStore.ClientDetailsMap[AccountId].DpAcctNums.Count > 0)
                {
                    DPAccountId = EntityStore.ClientDetailsMap[AccountId].DpAcctNums[0];
                }
            }
            else
            {
                ReqHandler.SendGetclientDetailsRequest(OnGetClientDetailsResp, 0, targetwin.ClientSearchBox.GetSelectedClientId());
            }
        }

        /// <summary>
        /// Both commands read the targetwin field when run, not the argument, so they follow a
        /// later reassignment.
        /// </summary>
        public void SetTargetWin(MFRedeemOEWin win)
        {
            targetwin = win;
            cmdMinimizeOE = new RelayCommand(() =>
            {
                targetwin.WindowState = WindowState.Minimized;
            }
            );

            cmdCloseOE = new RelayCommand(() =>
            {
                targetwin.Close();
            }
            );
        }

        /// <summary>
        /// Defaults the amount to the scrip's BoMinPrice; in modify mode the order's own price
        /// wins, because it is assigned last.
        /// </summary>
        public void SetBoMinPrice()
        {
            // The selected scrip is dereferenced without a check, so a scrip must be selected
            // before this is called.
            ScripData scripData = targetwin.ScripSearchBox.GetSelectedScrip();
            MFWatchItem watchitem = MutualFundStores.scripstore.GetScripInfo(scripData.Exchange + "|" + scripData.Token);
            if (watchitem != null)
            {
                QtyPrice = watchitem.BoMinPrice;
            }
            if (IsModifyMode && CurrentObItem != null)
            {
                QtyPrice = CurrentObItem.Price;
            }
        }

        /// <summary>
        /// Defaults the quantity to the holding's available units, the same sum LoadFromHoldings
        /// uses; in modify mode the order's quantity overrides it.
        /// </summary>
        public void SetQty()
        {
            if (currentholdingitem != null)
            {
                double selectedholdingsqty = currentholdingitem.HoldingQty + currentholdingitem.DPHoldingsQty
               + currentholdingitem.BenHoldingsQty + currentholdingitem.UnPledgedQty - currentholdingitem.UsedQty;
                QtyPrice = selectedholdingsqty;
            }
            if (IsModifyMode && CurrentObItem != null)
            {
                QtyPrice = CurrentObItem.Quantity;
            }
        }

        /// <summary>
        /// Builds a sell order from the form but does not send it: it is stored under a new
        /// sequence and sent when the client-details reply arrives.
        /// </summary>
        public void PlaceRedeemOrder()
        {
            ScripData selectedscrip;

            PlaceOrderParams po = new PlaceOrderParams();

            selectedscrip = targetwin.ScripSearchBox.GetSelectedScrip();
            // With no scrip selected, && stops before ValiDateUI, so the form closes nothing and
            // shows no message.
            if (selectedscrip!=null &&  ValiDateUI())
            {
                MFWatchItem watchitem = MutualFundStores.scripstore.GetScripInfo(selectedscrip.Exchange + "|" + selectedscrip.Token);

                if (watchitem != null)
                {
                    po.TradingSymbol = selectedscrip.TradingSymbol;
                    po.ExchSeg = selectedscrip.Exchange;
                    po.TransType = "S";
                    po.PriceType = "LMT";
                    po.Product = "C";
                    po.OrdDuration = "DAY";
                    po.AcctId = targetwin.ClientSearchBox.GetSelectedClientId();
                    po.UserId = MutualFundStores.uftactions.GetLoggedInUser();
                    po.OrdSrc = "TT";
                    po.CustFirm = "C";

                    // Full redemption zeroes both fields; otherwise the quantity and price come
                    // from the selected mode, as in PlaceRedeemModifyOrder.
                    if (IsAllRedeem)
                    {
                        po.QtyToFill = 0;
                        po.PriceToFill = 0;
                    }
                    else if (IsQty)
                    {
                        po.QtyToFill = (long)((decimal)QtyPrice * (decimal)watchitem.QtyPrecision);
                        po.PriceToFill = MutualFundUtils.GetRedeemPriceToFill(watchitem.NAV, (long)watchitem.PricePrecision, QtyPrice, selectedscrip);
                    }
                    else if (IsAmount)
                    {
                        po.QtyToFill = MutualFundUtils.GetPurchaseQtyToFill(watchitem.NAV, watchitem.QtyPrecision, QtyPrice);
                        po.PriceToFill = GeneralConvertor.ConvertRupeesToPaisa(QtyPrice,selectedscrip);
                    }
                    po.OrdRemarks = targetwin.RemarksTxt.Text;
                    po.AccessType = "TT";
                    // PurchseType follows the mode here, but the all-redeem check below overwrites
                    // it with "ALL", so these two blocks must stay in this order.
                    if (IsQty)
                    {
                        po.PurchseType = "QTY";
                    }
                    else if(IsAmount)
                    {
                        po.PurchseType = "PRICE";
                    }
                    // Always sent as true from this path; the KYC selection on the form is not
                    // read.
                    po.KycStatus = true;

                    if (IsAllRedeem)
                    {
                        po.PurchseType = "ALL";
                        po.AllRedeem = true;
                    }
                    else
                    {
                        po.AllRedeem = false;
                    }

                    // The value is pre-incremented, so stored orders start at 1. A sequence of 0
                    // is what OnGetClientDetailsResp treats as "no pending order", so 0 must never
                    // key a stored order. LoadFromHoldings resets it to 0, so a number still
                    // pending is passed over for the next free one.
                    ReqSequence++;
                    while (RedeemPlaceOrderParamsMap.ContainsKey(ReqSequence))
                    {
                        ReqSequence++;
                    }

                    if (!RedeemPlaceOrderParamsMap.ContainsKey(ReqSequence))
                    {
                        RedeemPlaceOrderParamsMap.Add(ReqSequence, po);
                        // The request carries the sequence; OnGetClientDetailsResp reads it back
                        // and sends the stored order from SendPlaceOrderRequest.
                        ReqHandler.SendGetclientDetailsRequest(OnGetClientDetailsResp, ReqSequence, targetwin.ClientSearchBox.GetSelectedClientId());
                    }

                    // The form is reset and closed before the reply arrives; the stored
                    // PlaceOrderParams already holds every value the send needs.
                    ResetUi();
                    targetwin.Close();
                }
                else
                {
                    // Without a cached scrip entry nothing is stored or sent and the window stays
                    // open.
                    MutualFundStores.uftactions.ShowMessageBox(null, "Scrip Info", "Scrip Info Not Found", ApiConstants.IconType.Error);
                }
            }
        }

        /// <summary>
        /// Checks run in this order: scrip, account, then the quantity or amount; full redemption
        /// needs neither, as it goes out with zero quantity and price. Validation stops at the
        /// first failure, and each check shows its own message.
        /// </summary>
        public bool ValiDateUI()
        {
            if (targetwin.ScripSearchBox.IsScripSelected(null, "Please Select Trading Symbol") == false)
            {
                return false;
            }
            if (targetwin.ClientSearchBox.IsAccountIdSelected(targetwin) == false)
            {
                return false;
            }
            if (IsAllRedeem)
            {
                return true;
            }
            if (IsAmount)
            {
                ScripData scripdata = targetwin.ScripSearchBox.GetSelectedScrip();
                // The amount is passed as text with the quantity box and window, and that call's
                // result is returned as it is.
                return MutualFundStores.uftactions.ORD_ValidatePrice(QtyPrice.ToString(), scripdata, targetwin.Qtytxt, targetwin, "Amount");
            }
            // Quantity mode accepts only positive values; focus moves to the box so the user can
            // correct it.
            if (QtyPrice <= 0)
            {
                targetwin.Qtytxt.Focus();
                MutualFundStores.uftactions.ShowMessageBox(null, "Invalid Input", "Please Enter Quantity", ApiConstants.IconType.Information);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Switches the form to modify mode for an order-book row: PlaceOrder then calls
        /// PlaceRedeemModifyOrder, and CurrentObItem supplies the order number.
        /// </summary>
        public void LoadModifyOrder(MFOrderBookItem item)
        {
            AllowModify = false;
            IsModifyMode = true;
            CurrentObItem = item;
            PlaceBtnText = "Modify Order";
            if (targetwin != null)
            {
                targetwin.ScripSearchBox.SetExchTrdSym(item.Exchange, item.Token, false);
                // An empty exchange is passed here, unlike the Exchange field used by the other
                // account setters.
                targetwin.ClientSearchBox.SetAccountId(item.Account, false, "");
            }
            Folio = item.FolioNo;
            EUIN = item.EUIN;
            SelectedKYC = item.kycstatus;
            SelectedTxnType = item.PurchaseType;
            SelectedTxnMode = item.DpTrans;

            WindowTitle = "Modify Mutual Fund";

            // Only "QTY" is treated as quantity; any other purchase type, "ALL" included, loads as
            // an amount from the order's price.
            if (item.PurchaseType == "QTY")
            {
                IsQty = true;
                IsAmount = false;
                QtyPrice = item.Quantity;
            }
            else
            {
                IsQty = false;
                // IsAmount is set before QtyPrice because turning it on clears QtyPrice; the other
                // order would lose the loaded price.
                IsAmount = true;
                QtyPrice = item.Price;
            }
        }

        /// <summary>
        /// Puts the form back to a new quantity redemption but keeps the scrip and account;
        /// AccountId is pushed back into the client box.
        /// </summary>
        public void ResetUi()
        {
            AllowModify = true;
            PlaceBtnText = "Place Order";
            IsModifyMode = false;
            SelectedTxnType = TxnTypeList[0];
            QtyPrice = 0.0;
            IsQty = true;
            IsAmount = false;
            // Clearing IsAllRedeem re-enables the quantity box when it was set, which touches
            // targetwin.
            IsAllRedeem = false;
            targetwin.RemarksTxt.Text = string.Empty;
            WindowTitle = "Redeem Mutual Fund";
            targetwin.ClientSearchBox.SetAccountId(AccountId, true, "");
            targetwin.Qtytxt.SetAsQtyFeild = true;
            targetwin.Qtytxt.SetASPriceFeild = false;
        }

        /// <summary>
        /// Sends the order stored under this sequence with the DP data from the reply; a sequence
        /// with no entry, such as one already sent, is ignored.
        /// </summary>
        public void SendPlaceOrderRequest(int sequence, ClientDetails details)
        {
            PlaceOrderParams po = null;
            if (RedeemPlaceOrderParamsMap.ContainsKey(sequence))
            {
                po = RedeemPlaceOrderParamsMap[sequence];

                if (details.DpAcctNums.Count > 0 && !String.IsNullOrWhiteSpace(details.DpAcctNums[0]))
                {
                    // Only the first character of the first DP number decides: one starting with
                    // '1' sets "CDSL", one starting with 'A' sets "NSDL".
                    if (Char.IsDigit(details.DpAcctNums[0][0]))
                    {
                        po.DpTrans = "CDSL";
                        OrderHandler.PlaceMFOrder(OnPlaceOrderResponse, po, "");
                    }
                    else
                    {
                        po.DpTrans = "NSDL";
                        OrderHandler.PlaceMFOrder(OnPlaceOrderResponse, po, "");
                    }
                }
                else
                {
                    MutualFundStores.uftactions.AddLog("Could not purchase mutual fund because DP Id not found for the Account :" + details.AcctId, "REQUEST", ApiConstants.LogMsgType.ERROR);
                    MutualFundStores.uftactions.ShowMessageBox(null, "Purchase", "Could not purchase mutual fund because DP Id not found for the Account :" + details.AcctId, ApiConstants.IconType.Error);
                    // Removing the cached details makes the next attempt on this account send a
                    // fresh lookup instead of reusing the empty record.
                    EntityStore.ClientDetailsMap.Remove(details.AcctId);
                }
                // The entry goes in every case, so each stored order is tried at most once.
                RedeemPlaceOrderParamsMap.Remove(sequence);
            }
        }

        /// <summary>
        /// Copies the first cached DP number for AccountId into DPAccountId; an empty list leaves
        /// the value unchanged.
        /// </summary>
        public void SetDPId()
        {
            if (EntityStore.ClientDetailsMap.ContainsKey(AccountId))
            {
                ClientDetails response = EntityStore.ClientDetailsMap[AccountId];
                if (response.DpAcctNums != null)
                {
                    if (response.DpAcctNums.Count > 0)
                    {
                        DPAccountId = response.DpAcctNums[0];
                    }
                }
                else
                {
                    // A record with no DP list is removed from the cache so a later lookup can
                    // refill it.
                    EntityStore.ClientDetailsMap.Remove(AccountId);
                }
            }
        }

        /// <summary>
        /// Callback for client-details lookups; all work runs on the UI thread through
        /// Dispatcher.Invoke, which waits until the delegate finishes.
        /// </summary>
        public void OnGetClientDetailsResp(IExtensible Response,
                                         bool IsEndofResp,
                                         byte[] EchoBack,
                                         byte[] Payload)
        {
            int sequence = 0;
            ClientDetails response = Response as ClientDetails;

            Application.Current.Dispatcher.Invoke(delegate
            {
                if (EchoBack != null)
                {
                    // The echo holds the sequence as ASCII digits, e.g. "12" gives 12; with no
                    // echo it stays 0 and no order is sent.
                    sequence = GeneralConvertor.GetIntValue(Encoding.ASCII.GetString(EchoBack));
                }
                if(!IsEndofResp)
                {
                    if(response != null)
                    {
                        // The stored order is sent before the reply is cached, so
                        // SendPlaceOrderRequest works from this reply rather than the cache.
                        if (sequence != 0)
                        {
                            SendPlaceOrderRequest(sequence, response);
                        }

                        MutualFundStores.entitystore.AddtoClientDetailsMap(response);
                    }
                }
                else
                {
                    // The final message carries no details; by now the earlier messages have been
                    // cached, so SetDPId can read the DP number from the cache.
                    SetDPId();
                    MutualFundStores.uftactions.AddLog("Response received for Get Client Details", "REQUEST", ApiConstants.LogMsgType.RESPONSE);
                }
            });
        }

        /// <summary>
        /// Callback for new redemptions: data messages are turned into an acknowledgement message,
        /// and the final message's payload is checked for an error code under "ORDER".
        /// </summary>
        public void OnPlaceOrderResponse(IExtensible Response,
                                    bool IsEndofResp,
                                    byte[] EchoBack,
                                    byte[] Payload)
        {
            OrderAck ordack = Response as OrderAck;

            Application.Current.Dispatcher.Invoke(delegate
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
        /// Callback given to ModifyMFOrder; nothing in the reply is read here.
        /// </summary>
        public void OnModidyOrderResponse(IExtensible Response,
                                      bool IsEndofResp,
                                      byte[] EchoBack,
                                      byte[] Payload)
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
            });
        }

    }
}
