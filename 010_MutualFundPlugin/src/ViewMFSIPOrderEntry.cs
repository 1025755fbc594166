/*
 * Drives a window for placing and modifying systematic (SIP) mutual fund purchase orders: it
 * gathers a scheme, an account, a frequency, a mandate id, an amount and an instalment count, then
 * builds the order request. Choosing a scheme fills the frequency list, and selecting a frequency
 * parses that frequency's limits from the watch item into the default amount, the default
 * instalment count and the amount box's tick size. A new order is not sent at once: it is queued
 * under an incremented sequence number, and a client-details request carrying that number goes
 * out. When the details come back, the queued order gets its depository type from the first DP
 * account number and is placed. The same client details supply the mandate ids shown in the
 * mandate list. SetTargetWin must run before the other methods, because most of them reach the
 * window's controls without a null check.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SyreVex;
using System.Windows;
using System.Text;

namespace MutualFundPlugin
{
    public partial class ViewMFSipOrderEntry : BaseViewModel
    {
        #region Initialization

        /// <summary>
        /// Seeds the transaction-type list with two fixed values, and ResetUi later selects index 0
        /// of it. The minimize and close commands are not created here because they act on the
        /// window, which only SetTargetWin supplies.
        /// </summary>
        public ViewMFSipOrderEntry()
        {
            TxnTypeList = new List<string>();
            EnabledFreq = new ObservableCollection<string>();
            TxnTypeList.Add("FRESH");
            TxnTypeList.Add("ADDITIONAL");

            cmdPlaceOrder = new RelayCommand(() => { PlaceOrder(); });
            cmdResetUI = new RelayCommand(() => { ResetUi(); });
            cmdAddMandateId = new RelayCommand(() => {AddNewMandateId();});
           
            // Holds new orders that are waiting for their client-details response, keyed by the
            // ReqSequence value they were given.
            SipPlaceOrderParamsMap = new Dictionary<int, OmsProtos.PlaceOrderParams>();
            MandateIdList = new ObservableCollection<string>();
            cmdRefreshMandateId = new RelayCommand(() => {RefreshMandateId();});
        }

        #endregion

        #region Commands

        /// <summary>
        /// Every property in this view model uses the same setter pattern: an equal value returns
        /// early, so bindings get PropertyChanged only when the value really changes.
        /// </summary>
        RelayCommand _cmdPlaceOrder;
        public RelayCommand cmdPlaceOrder
        {
            get { return _cmdPlaceOrder; }
            set
            {
                if (Equals(_cmdPlaceOrder, value))
                    return;

                _cmdPlaceOrder = value;
                OnPropertyChanged("cmdPlaceOrder");
            }
        }

        RelayCommand _cmdResetUI;
        public RelayCommand cmdResetUI
        {
            get { return _cmdResetUI; }
            set
            {
                if (Equals(_cmdResetUI, value))
                    return;

                _cmdResetUI = value;
                OnPropertyChanged("cmdResetUI");
            }
        }

        /// <summary>
        /// This command and the close command stay null until SetTargetWin assigns them.
        /// </summary>
        RelayCommand _cmdMinimizeOE;
        public RelayCommand cmdMinimizeOE
        {
            get { return _cmdMinimizeOE; }
            set
            {
                if (Equals(_cmdMinimizeOE, value))
                    return;

                _cmdMinimizeOE = value;
                OnPropertyChanged("cmdMinimizeOE");
            }
        }
        RelayCommand _cmdCloseOE;
        public RelayCommand cmdCloseOE
        {
            get { return _cmdCloseOE; }
            set
            {
                if (Equals(_cmdCloseOE, value))
                    return;

                _cmdCloseOE = value;
                OnPropertyChanged("cmdCloseOE");
            }
        }

        RelayCommand _cmdAddMandateId;
        public RelayCommand cmdAddMandateId
        {
            get { return _cmdAddMandateId; }
            set
            {
                if (Equals(_cmdAddMandateId, value))
                    return;

                _cmdAddMandateId = value;
                OnPropertyChanged("cmdAddMandateId");
            }
        }

       
        RelayCommand _cmdRefreshMandateId;
        public RelayCommand cmdRefreshMandateId
        {
            get { return _cmdRefreshMandateId; }
            set
            {
                if (Equals(_cmdRefreshMandateId, value))
                    return;

                _cmdRefreshMandateId = value;
                OnPropertyChanged("cmdRefreshMandateId");
            }
        }
#endregion

        #region Properties

        List<string> buySellList;
        public List<string> BuySellList
        {
            get { return buySellList; }
            set
            {
                if (Equals(buySellList, value))
                    return;

                buySellList = value;
                OnPropertyChanged("BuySellList");
            }
        }
         string selTransType;
        public string SelectedTransType
        {
            get { return selTransType; }
            set
            {
                if (string.Equals(selTransType, value, StringComparison.Ordinal))
                    return;

                selTransType = value;
                OnPropertyChanged("SelectedTransType");
            }
        }

        public string _folio;

        public string Folio
        {
            get { return _folio; }
            set
            {
                if (string.Equals(_folio, value, StringComparison.Ordinal))
                    return;

                _folio = value;
                OnPropertyChanged("Folio");
            }
        }


        List<string> kyctype;
        public List<string> KYCList
        {
            get { return kyctype; }
            set
            {
                if (Equals(kyctype, value))
                    return;

                kyctype = value;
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
                    return;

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
                    return;

                _subbrarncode = value;
                OnPropertyChanged("SubBrARNCode");
            }
        }



        ObservableCollection<string> schemeCodeList;
        public ObservableCollection<string> SchemeCodeList
        {
            get { return schemeCodeList; }
            set
            {
                if (Equals(schemeCodeList, value))
                    return;

                schemeCodeList = value;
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
                    return;

                _selectedschemecode = value;
                OnPropertyChanged("SelectedSchemeCode");
            }
        }

        List<string> units;
        public List<string> AllUnitsList
        {
            get { return units; }
            set
            {
                if (Equals(units, value))
                    return;

                units = value;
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
                    return;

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
                    return;

                _subBrCode = value;
                OnPropertyChanged("SubBrCode");
            }
        }


        List<string> txnTypeList;
        public List<string> TxnTypeList
        {
            get { return txnTypeList; }
            set
            {
                if (Equals(txnTypeList, value))
                    return;

                txnTypeList = value;
                OnPropertyChanged("TxnTypeList");
            }
        }
        public string _txntype;
        public string SelectedTxnType
        {
            get { return _txntype; }
            set
            {
                if (string.Equals(_txntype, value, StringComparison.Ordinal))
                    return;

                _txntype = value;
                OnPropertyChanged("SelectedTxnType");
            }
        }


        /// <summary>
        /// Amount in rupees. GetSipDetails overwrites it with the scheme minimum whenever a
        /// frequency's limits load. Both order paths convert it to paisa for the price and pass it,
        /// with NAV and precision, to compute the quantity.
        /// </summary>
        public double _amount;

        public double Amount
        {
            get { return _amount; }
            set
            {
                if (_amount == value)
                    return;

                _amount = value;
                OnPropertyChanged("Amount");
            }
        }

        List<string> euindecl;
        public List<string> EUINDeclList
        {
            get { return euindecl; }
            set
            {
                if (Equals(euindecl, value))
                    return;

                euindecl = value;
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
                    return;

                _selectedeuindecl = value;
                OnPropertyChanged("SelectedEUINDecl");
            }
        }

        List<string> txnmode;
        public List<string> TxnModeList
        {
            get { return txnmode; }
            set
            {
                if (Equals(txnmode, value))
                    return;

                txnmode = value;
                OnPropertyChanged("TxnModeList");
            }
        }
        public string _selectedtxnmode;
        public string SelectedTxnMode
        {
            get { return _selectedtxnmode; }
            set
            {
                if (string.Equals(_selectedtxnmode, value, StringComparison.Ordinal))
                    return;

                _selectedtxnmode = value;
                OnPropertyChanged("SelectedTxnMode");
            }
        }

        string qty;
        public string Qty
        {
            get { return qty; }
            set
            {
                if (string.Equals(qty, value, StringComparison.Ordinal))
                    return;

                qty = value;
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
                    return;

                _euin = value;
                OnPropertyChanged("EUIN");
            }
        }
        List<string> dpc;
        public List<string> DPCList
        {
            get { return dpc; }
            set
            {
                if (Equals(dpc, value))
                    return;

                dpc = value;
                OnPropertyChanged("DPCList");
            }
        }
        string selDPC;
        public string SelectedDPC
        {
            get { return selDPC; }
            set
            {
                if (string.Equals(selDPC, value, StringComparison.Ordinal))
                    return;

                selDPC = value;
                OnPropertyChanged("SelectedDPC");
            }
        }

        bool isMinRedemption;
        public bool IsMinRedemption
        {
            get { return isMinRedemption; }
            set
            {
                if (isMinRedemption == value)
                    return;

                isMinRedemption = value;
                OnPropertyChanged("IsMinRedemption");
            }
        }

        ScripData _currentScripInfo;
        public ScripData CurrentScripInfo
        {
            get { return _currentScripInfo; }
            set
            {
                if (Equals(_currentScripInfo, value))
                    return;
                _currentScripInfo = value;
                OnPropertyChanged("CurrentScripInfo");
            }
        }

        /// <summary>
        /// ResetUi restores this default text, and LoadModifyOrder replaces it with "Modify Order".
        /// </summary>
        public string _placebtntxt = "Place Order";
        public string PlaceBtnText
        {
            get { return _placebtntxt; }
            set
            {
                if (string.Equals(_placebtntxt, value, StringComparison.Ordinal))
                    return;
                _placebtntxt = value;
                OnPropertyChanged("PlaceBtnText");

            }
        }

        public bool _allowmodify = true;
        public bool AllowModify
        {
            get { return _allowmodify; }
            set
            {
                if (_allowmodify == value)
                    return;
                _allowmodify = value;
                OnPropertyChanged("AllowModify");
            }
        }

        /// <summary>
        /// PlaceOrder reads this flag to choose between the modify path and the new-order path.
        /// LoadModifyOrder sets it and ResetUi clears it.
        /// </summary>
        bool ismodifymode;
        public bool IsModifyMode { get { return ismodifymode; }
            set
            {
                if (ismodifymode == value)
                    return;

                ismodifymode = value;
                OnPropertyChanged("IsModifyMode");
            }
        }

        MFOrderBookItem currentobitem;
        public MFOrderBookItem CurrentObItem { get { return currentobitem; }
            set
            {
                if(Equals(currentobitem,value))
                return;

                currentobitem = value;
                OnPropertyChanged("CurrentObItem");
            }
        }


        DateTime startdateselected = DateTime.Now;
        public DateTime StartDateSelected
        {
            get { return startdateselected; }
            set
            {
                if (DateTime.Equals(startdateselected, value))
                    return;
                startdateselected = value;
                OnPropertyChanged("StartDateSelected");
            }
        }

        DateTime enddateselected = DateTime.Now;
        public DateTime EndDateSelected
        {
            get { return enddateselected; }
            set
            {
                if (DateTime.Equals(enddateselected, value))
                    return;
                enddateselected = value;
                OnPropertyChanged("EndDateSelected");
            }
        }

        ObservableCollection<string> enabledfreq;

        public ObservableCollection<string> EnabledFreq
        {
            get
            { return enabledfreq; }
            set
            {
                if(Equals(enabledfreq,value))
                return;

                enabledfreq = value;
                OnPropertyChanged("EnabledFreq");
            }
        }


        //Get Selected Frequency and Update the Controls
        public string _freq;

        public string SelectedFreq
        {
            get { return _freq; }
            set
            {
                if(string.Equals(_freq,value,StringComparison.Ordinal))
                return;

                // The field is stored before the lookup, so the SelectedFreq value handed to
                // GetSipDetails is already the new one. An equal value returns above, and an empty
                // value loads no limits.
                _freq = value;

                //Get other Sip details if selected frequncy has value
                if (!string.IsNullOrEmpty(SelectedFreq))
                {
                    GetSipDetails(SelectedFreq, currentwatchitem);
                }
                    // The notification is raised after the limits reload, so the Amount and
                    // EndPeriod changes made by GetSipDetails are announced first.
                    OnPropertyChanged("SelectedFreq");
            }
        }

        public long _brkerage;

        public long Brokerage
        {
            get { return _brkerage; }
            set
            {
                if(_brkerage==value)
                    return;

                _brkerage = value;
                OnPropertyChanged("Brokerage");
            }
        }

        public string _xsipmandateid;

        public string XsipMandateId
        {
            get { return _xsipmandateid; }
            set
            {
                if (string.Equals(_xsipmandateid, value, StringComparison.Ordinal))
                    return;

                _xsipmandateid = value;
                OnPropertyChanged("XsipMandateId");
            }
        }

        /// <summary>
        /// NAV and QtyPrecision are copied here only by LoadFromWatchItem. PlacePurchaseOrder
        /// computes its quantity from these view-model copies, whereas the modify path reads NAV
        /// and precision from the stored watch item.
        /// </summary>
        double nav = 0;
        public double NAV
        {
            get { return nav; }
            set
            {
                if (nav == value)
                    return;

                nav = value;
                OnPropertyChanged("NAV");
            }
        }

        double qtyprecision = 0;
        public double QtyPrecision
        {
            get { return qtyprecision; }
            set
            {
                if (qtyprecision == value)
                    return;

                qtyprecision = value;
                OnPropertyChanged("QtyPrecision");
            }
        }

        string windowtitle = "Purchase SIP";
        public string WindowTitle
        {
            get { return windowtitle; }
            set
            {
                if (string.Equals(windowtitle, value, StringComparison.Ordinal))
                    return;

                windowtitle = value;
                OnPropertyChanged("WindowTitle");
            }
        }

        /// <summary>
        /// This is the watch item whose SIP limits GetSipDetails last wrote. ValiDateUI
        /// range-checks against it, and when it is null only the positivity of Amount is checked.
        /// </summary>
        MFWatchItem _currentwatchitem;
        public MFWatchItem currentwatchitem
        {
            get { return _currentwatchitem; }
            set
            {
                if (Equals(_currentwatchitem, value))
                    return;

                _currentwatchitem = value;
                OnPropertyChanged("currentwatchitem");
            }
        }

        public long _endperiod;

        /// <summary>
        /// Number of instalments. It defaults to the scheme's minimum each time limits load and is
        /// sent as NoOfInstalments.
        /// </summary>
        public long EndPeriod
        {
            get { return _endperiod; }
            set
            {
                if(_endperiod==value)
                return;

                _endperiod = value;
                OnPropertyChanged("EndPeriod");
            }
        }

        /// <summary>
        /// Passed as the exchange to the client search box's hint and account calls.
        /// PlacePurchaseOrder writes the same literal into ExchSeg directly.
        /// </summary>
        public string Exchange = "BSTAR";

        Dictionary<int, OmsProtos.PlaceOrderParams> _sipPlaceOrderParamsMap;
        public Dictionary<int, OmsProtos.PlaceOrderParams> SipPlaceOrderParamsMap
        {
            get { return _sipPlaceOrderParamsMap; }
            set
            {
                if (Equals(_sipPlaceOrderParamsMap, value))
                    return;

                _sipPlaceOrderParamsMap = value;
                OnPropertyChanged("SipPlaceOrderParamsMap");
            }
        }

        /// <summary>
        /// Starts at 0 and is incremented before each new order is queued, so the first order uses
        /// 1 and 0 never keys a queued order. That is what lets the account-selection and refresh
        /// requests use sequence 0 without triggering a send.
        /// </summary>
        int req_sequence = 0;
        public int ReqSequence
        {
            get { return req_sequence; }
            set
            {
                if (req_sequence == value)
                    return;

                req_sequence = value;
                OnPropertyChanged("ReqSequence");
            }
        }

        string _accountid;
        public string AccountId
        {
            get { return _accountid; }
            set
            {
                if (string.Equals(_accountid, value, StringComparison.Ordinal))
                    return;

                _accountid = value;
                OnPropertyChanged("AccountId");
            }
        }

        ObservableCollection<string> _mandateidList;
        public ObservableCollection<string> MandateIdList
        {
            get { return _mandateidList; }
            set
            {
                if (Equals(_mandateidList, value))
                    return;

                _mandateidList = value;
                OnPropertyChanged("MandateIdList");
            }
        }

        string _selectedmandateid;
        public string SelectedMandateId
        {
            get { return _selectedmandateid; }
            set
            {
                if (string.Equals(_selectedmandateid, value, StringComparison.Ordinal))
                    return;

                _selectedmandateid = value;
                OnPropertyChanged("SelectedMandateId");
            }
        }

        double sipminamt = 0;
        public double SipMinAmt
        {
            get { return sipminamt; }
            set
            {
                if (sipminamt == value)
                    return;

                sipminamt = value;
                OnPropertyChanged("SipMinAmt");
            }
        }

        double sipmaxamt = 0;
        public double SipMaxAmt
        {
            get { return sipmaxamt; }
            set
            {
                if (sipmaxamt == value)
                    return;

                sipmaxamt = value;
                OnPropertyChanged("SipMaxAmt");
            }
        }

        double sipincamt = 0;
        public double SipIncAmt
        {
            get { return sipincamt; }
            set
            {
                if (sipincamt == value)
                    return;

                sipincamt = value;
                OnPropertyChanged("SipIncAmt");
            }
        }

        long sipmininst = 0;
        public long SipMinInst
        {
            get { return sipmininst; }
            set
            {
                if (sipmininst == value)
                    return;

                sipmininst = value;
                OnPropertyChanged("SipMinInst");
            }
        }

        long sipmaxinst = 0;
        public long SipMaxInst
        {
            get { return sipmaxinst; }
            set
            {
                if (sipmaxinst == value)
                    return;

                sipmaxinst = value;
                OnPropertyChanged("SipMaxInst");
            }
        }

        #endregion

        #region UI Controls

        /// <summary>
        /// Assigned by SetTargetWin. ValiDateUI, ResetUi and the order methods dereference it
        /// without checking for null.
        /// </summary>
        public MFSipOrderEntryWin targetwin;

        #region OnScrip Select/Selection
        
        /// <summary>
        /// OrderStore.scripsmap records tokens whose scrip info has already been requested. The
        /// first selection of a token only sends the request and marks the token, so the form is
        /// not loaded on that call. Only a later selection of the same token reaches the branch
        /// that loads frequencies and limits.
        /// </summary>
        public void OnScripSelection()
        {
            if (targetwin != null)
            {
                ScripData scrip = targetwin.ScripSearchBox.GetSelectedScrip();
                
                if (!OrderStore.scripsmap.ContainsKey(scrip.Token))
                {
                    ReqHandler.Send_GetScripsInfoRequest(MutualFundStores.scripstore.OnScripStoreInfoResponse, scrip.Exchange, scrip.Token, "SIP", false);
                    // The token is marked right after the request is sent. A second selection
                    // before the response arrives therefore skips the request, and if GetScripInfo
                    // still finds no watch item, nothing on the form changes.
                    OrderStore.scripsmap.Add(scrip.Token,0);
                }
                else
                {
                   
                    // Watch items are looked up by the key "exchange|token", the same form used by
                    // every lookup in this class.
                    var watchitem = MutualFundStores.scripstore.GetScripInfo(scrip.Exchange + "|" + scrip.Token);
                    if (watchitem != null)
                    {
                        currentwatchitem = watchitem;
                      
                        if (EnabledFreq.Count > 0)
                        {
                            EnabledFreq.Clear();
                        }
                        foreach (var freq in watchitem.ListFreq)
                        {
                            EnabledFreq.Add(freq);
                        }
                        // Indexing element 0 expects the watch item to list at least one
                        // frequency. Assigning it reloads limits through the setter only when the
                        // value differs from the current selection.
                        SelectedFreq = EnabledFreq[0];
                        WindowTitle = "Purchase SIP - " + watchitem.CompanyName;
                        // This explicit call reloads the new scheme's limits even when its first
                        // frequency equals the previous selection. For example, when switching
                        // between two schemes whose first frequency is the same string, the setter
                        // returns early and would leave the old scheme's limits in place.
                        GetSipDetails(SelectedFreq, watchitem);
                    }
                }
            }
        }

        /// <summary>
        /// Takes the same steps as the loading branch of OnScripSelection but without checking
        /// targetwin and without an explicit GetSipDetails call. Limits therefore reload only
        /// through the SelectedFreq setter, which means only when the first frequency differs from
        /// the current one.
        /// </summary>
        public void LoadWatchItemOnScripSel()
        {
            ScripData scrip = targetwin.ScripSearchBox.GetSelectedScrip();

            var watchitem = MutualFundStores.scripstore.GetScripInfo(scrip.Exchange + "|" + scrip.Token);

            if (watchitem != null)
            {
                currentwatchitem = watchitem;

                if (EnabledFreq.Count > 0)
                {
                    EnabledFreq.Clear();
                }
                foreach (var freq in watchitem.ListFreq)
                {
                    EnabledFreq.Add(freq);
                }
                SelectedFreq = EnabledFreq[0];
                WindowTitle = "Purchase SIP - " + watchitem.CompanyName;
            }
        }
   
        /// <summary>
        /// The parameter named SelectedFreq shadows the property of the same name, so the lookup
        /// uses the caller's value. The entry for a frequency is a comma-separated string read by
        /// position: minimum amount, maximum amount, increment amount, minimum instalments, maximum
        /// instalments. At least five fields are expected.
        /// </summary>
        public void GetSipDetails(string SelectedFreq, MFWatchItem watchitem)
        {
            string[] splitsipdetail = null;
            if (watchitem != null && !string.IsNullOrEmpty(SelectedFreq))
            {
                // A frequency missing from SipDetailMap leaves splitsipdetail null, so nothing
                // below changes and the previous limits and Amount stay as they were.
                if (watchitem.SipDetailMap.ContainsKey(SelectedFreq))
                {
                    splitsipdetail = watchitem.SipDetailMap[SelectedFreq].Split(new char[] { ',' });
                }

                if (splitsipdetail != null)
                {
                    // The three amount fields are converted from paisa to rupees using the watch
                    // item's own precision and multipliers. The limits are stored on the watch
                    // item itself, which is where ValiDateUI reads them through currentwatchitem.
                    watchitem.SipMinAmt = GeneralConvertor.ConvertPaisaToRupees(MutualFundUtils.GetLongValue(splitsipdetail[0]), watchitem.PrecPoints, watchitem.Multiplier, watchitem.PriceMultiplier);
                    watchitem.SipMaxAmt = GeneralConvertor.ConvertPaisaToRupees(MutualFundUtils.GetLongValue(splitsipdetail[1]), watchitem.PrecPoints, watchitem.Multiplier, watchitem.PriceMultiplier);
                    watchitem.SipIncAmt = GeneralConvertor.ConvertPaisaToRupees(MutualFundUtils.GetLongValue(splitsipdetail[2]), watchitem.PrecPoints, watchitem.Multiplier, watchitem.PriceMultiplier);
                    // The instalment counts are taken as plain integers with no conversion. For an
                    // entry whose fourth and fifth fields are 6 and 120, SipMinIns becomes 6 and
                    // SipMaxIns becomes 120, and EndPeriod below becomes 6.
                    watchitem.SipMinIns = MutualFundUtils.GetLongValue(splitsipdetail[3]);
                    watchitem.SipMaxIns = MutualFundUtils.GetLongValue(splitsipdetail[4]);

                    // The amount box steps by the scheme's increment amount.
                    targetwin.Amttxt.SetSipTickSize(watchitem.SipIncAmt);
                    // Both defaults overwrite whatever the user had entered, every time limits
                    // load for a frequency.
                    Amount = watchitem.SipMinAmt;
                    EndPeriod = watchitem.SipMinIns;
                }
            }
        }

        #endregion


        #region Account Selection

         /// <summary>
         /// Records the chosen account and rebuilds its mandate list. It uses cached client details
         /// when the account is already in EntityStore.ClientDetailsMap; otherwise it requests
         /// them.
         /// </summary>
         internal void AccountSelectionCallBack()
         {
             var accountid = targetwin.ClientSearchBox.GetSelectedClientId();

             targetwin.ClientSearchBox.SetAccountHint(accountid, Exchange);

             AccountId = accountid;

             // The list is cleared first because SetMandateId only inserts, so the previous
             // account's mandate ids would otherwise remain.
             if (MandateIdList.Count > 0)
             {
                 MandateIdList.Clear();
             }
             if (EntityStore.ClientDetailsMap.ContainsKey(AccountId))
             {
                 SetMandateId();
             }
             else
             {
                 // Sequence 0 matches no queued order, so the response only caches the details,
                 // and its end marker makes OnGetClientDetailsResp call SetMandateId.
                 ReqHandler.SendGetclientDetailsRequest(OnGetClientDetailsResp, 0, targetwin.ClientSearchBox.GetSelectedClientId());
             }
         }

         #endregion

        /// <summary>
        /// The lambdas read the targetwin field when they run rather than when they are created, so
        /// they act on whichever window is stored at that moment.
        /// </summary>
        public void SetTargetWin(MFSipOrderEntryWin win)
        {
            targetwin = win;
            cmdMinimizeOE = new RelayCommand(() => { targetwin.WindowState = WindowState.Minimized; });
            cmdCloseOE = new RelayCommand(() => { targetwin.Close(); });
        }


        /// <summary>
        /// In modify mode an existing order is changed directly. Otherwise a new order is queued
        /// behind a client-details request.
        /// </summary>
        public void PlaceOrder()
        {
           if (IsModifyMode)
            {
                PlacePurchaseModifyOrder();
               
            }
           else
            {
                PlacePurchaseOrder();

                
            }
        }
        /// <summary>
        /// Loads only items whose MktInd is 1; any other value just writes a log line and leaves
        /// the form untouched. Nothing happens at all while no window is attached.
        /// </summary>
        public void LoadFromWatchItem(MFWatchItem item)
        {
            if (targetwin != null)
            {
                if (item.MktInd == 1)
                {
                    
                    targetwin.ScripSearchBox.SetExchTrdSym(item.Exchange, item.Token, true);
                   
                    NAV = item.NAV;
                    QtyPrecision = item.QtyPrecision;
                    currentwatchitem = item;
                    if (EnabledFreq.Count > 0)
                    {
                        EnabledFreq.Clear();
                    }
                    foreach (var freq in item.ListFreq)
                    {
                        EnabledFreq.Add(freq);
                    }
                    SelectedFreq = EnabledFreq[0];
                    WindowTitle = "Purchase SIP - " + item.CompanyName;

                    // Fills mandate ids for the account already held in AccountId without clearing
                    // the list first. An empty AccountId, or details not yet cached, adds nothing.
                    SetMandateId();
                }
                else
                {
                    MutualFundStores.NorenApi.Noren_AddToLog("Scrip load failed", "");
                }
            }
        }

        /// <summary>
        /// Sends a modification for the order book row loaded by LoadModifyOrder, so CurrentObItem
        /// must be set before this runs. Only quantity and price are recomputed from the current
        /// Amount. The other fields are fixed values or come from the logged-in user.
        /// </summary>
        public void PlacePurchaseModifyOrder()
        {
            ScripData scrip = null;
            if (ValiDateUI())
            {
                var request = new OmsProtos.ModifyOrderParams();
                // The order number is converted from the row's text form to the unsigned value the
                // request expects.
                request.NorenOrdNum = GeneralConvertor.GetULongValue(CurrentObItem.OrderNum);
                request.SrcUserId = MutualFundStores.NorenApi.GetUserId();
                request.OrdSrc = "TT";
                request.PriceType = "LMT";
                request.OrdDuration = "DAY";
               
                scrip = targetwin.ScripSearchBox.GetSelectedScrip();

                var item = MutualFundStores.scripstore.GetScripInfo(scrip.Exchange + "|" + scrip.Token);
                if (item == null)
                {
                    MutualFundStores.uftactions.ShowMessageBox(null, "Scrip Info", "Scrip Info Not Found", ApiConstants.IconType.Error);
                    return;
                }

                // Unlike the new-order path, the quantity here uses the NAV and precision stored
                // on the scheme's watch item.
                request.QtyToFill = MutualFundUtils.GetPurchaseQtyToFill(item.NAV, item.QtyPrecision, Amount);
                request.PriceToFill = GeneralConvertor.ConvertRupeesToPaisa(Amount, scrip);

                OrderHandler.ModifyMFOrder(OnModidyOrderResponse, request, "");

                // The form is reset and the window closed right after the request is sent, without
                // waiting for the response. A missing watch item returns before this point, so in
                // that case the window stays open.
                ResetUi();
                targetwin.Close();

            }
        }
        /// <summary>
        /// Builds the purchase request but does not send it. The request is queued in
        /// SipPlaceOrderParamsMap, and the client-details response later adds the depository type
        /// and places it through SendPlaceOrderRequest.
        /// </summary>
        public void PlacePurchaseOrder()
        {
            ScripData scrip = null;
            var request = new OmsProtos.PlaceOrderParams();

            scrip = targetwin.ScripSearchBox.GetSelectedScrip();
            // With no scrip selected, the method returns without any message.
            if (scrip != null)
            {
                if (ValiDateUI())
                {
                    var item = MutualFundStores.scripstore.GetScripInfo(scrip.Exchange + "|" + scrip.Token);
                    if (item != null)
                    {
                        request.TradingSymbol = scrip.TradingSymbol;
                    request.ExchSeg = "BSTAR";
                    request.TransType = "B";
                    
                    request.PriceType = "XSIP";
                    request.Product = "C";
                    request.OrdDuration = "DAY";
                    request.AcctId = targetwin.ClientSearchBox.GetSelectedClientId();
                    request.UserId = MutualFundStores.uftactions.GetLoggedInUser();
                    request.OrdSrc = "TT";
                    request.CustFirm = "C";
                    request.QtyToFill = MutualFundUtils.GetPurchaseQtyToFill(NAV, QtyPrecision, Amount);
                    request.PriceToFill = GeneralConvertor.ConvertRupeesToPaisa(Amount, scrip);
                    request.OrdRemarks = targetwin.RemarksTxt.Text;
                    request.AccessType = "TT";
                    request.PurchseType = SelectedTxnType;
                    // In a custom format string, '/' stands for the culture's date separator, so a
                    // culture that uses '-' would produce dashes. The Replace turns those back
                    // into slashes, giving text such as 05/03/2024.
                    request.SipStartDate = StartDateSelected.ToString("dd/MM/yyyy").Replace('-', '/');
                   request.SipFrequencyType = SelectedFreq;
                    request.Firstorderflag = true;
                    request.NoOfInstalments = EndPeriod;
                    request.Brokerage = Brokerage;
                        request.XsipMandateId = XsipMandateId;
                        request.KycStatus = true;
                        // The counter is incremented before use, so each queued order gets a new
                        // key starting at 1.
                        ReqSequence = ReqSequence + 1;

                        if (!SipPlaceOrderParamsMap.ContainsKey(ReqSequence))
                        {
                            SipPlaceOrderParamsMap.Add(ReqSequence, request);
                            // The sequence travels with the client-details request so that
                            // OnGetClientDetailsResp can find this queued order again.
                            ReqHandler.SendGetclientDetailsRequest(OnGetClientDetailsResp, ReqSequence, targetwin.ClientSearchBox.GetSelectedClientId());
                        }

                        // The window closes before the order is actually placed. The queued
                        // request lives only in SipPlaceOrderParamsMap until the details response
                        // arrives.
                        ResetUi();
                        targetwin.Close();
                    }
                    else
                    {
                        MutualFundStores.uftactions.ShowMessageBox(null, "Scrip Info", "Scrip Info Not Found", ApiConstants.IconType.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Checks run in this order: scrip, account, frequency, mandate, then the amount and the
        /// number of instalments against the limits GetSipDetails loaded for the frequency.
        /// Validation stops at the first failure, and each check shows its own message.
        /// </summary>
        public bool ValiDateUI()
        {
            if (!targetwin.ScripSearchBox.IsScripSelected(null, "Please Select Trading Symbol"))
            {
                return false;
            }
            if (!targetwin.ClientSearchBox.IsAccountIdSelected(targetwin))
            {
                return false;
            }
            if (string.IsNullOrEmpty(SelectedFreq))
            {
                MutualFundStores.uftactions.ShowMessageBox(null, "Invalid Input", "Please Select Frequency", ApiConstants.IconType.Information);
                return false;
            }
            if (string.IsNullOrEmpty(XsipMandateId))
            {
                MutualFundStores.uftactions.ShowMessageBox(null, "Invalid Input", "Please Select Mandate Id", ApiConstants.IconType.Information);
                return false;
            }
            // Amount must be positive and, when a watch item is loaded, within its limits. For
            // example, with limits 500 and 100000, an Amount of 250 fails. Without a watch item,
            // the null-conditional parts concatenate as empty text, so the message shows blank
            // limits.
            if (Amount <= 0 || (currentwatchitem != null && (Amount < currentwatchitem.SipMinAmt || Amount > currentwatchitem.SipMaxAmt)))
            {
                targetwin.Amttxt.Focus();
                MutualFundStores.uftactions.ShowMessageBox(null, "Invalid Input", "Amount should be between " + currentwatchitem?.SipMinAmt + " and " + currentwatchitem?.SipMaxAmt, ApiConstants.IconType.Information);
                return false;
            }
            // Skipped when no watch item is loaded. With limits 6 and 120, an EndPeriod of 3
            // fails.
            if (currentwatchitem != null && (EndPeriod < currentwatchitem.SipMinIns || EndPeriod > currentwatchitem.SipMaxIns))
            {
                MutualFundStores.uftactions.ShowMessageBox(null, "Invalid Input", "Instalments should be between " + currentwatchitem.SipMinIns + " and " + currentwatchitem.SipMaxIns, ApiConstants.IconType.Information);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the form to new-order mode. The account stays selected because the stored
        /// AccountId is handed back to the search box. XsipMandateId, SelectedFreq and the selected
        /// scrip are left as they are, while the mandate list is emptied.
        /// </summary>
        public void ResetUi()
        {
            AllowModify = true;
            PlaceBtnText = "Place Order";
            IsModifyMode = false;
            SelectedTxnType = TxnTypeList[0];
            Amount = 0;
          
            WindowTitle = "Purchase SIP";
        
            targetwin.RemarksTxt.Text = string.Empty;
            targetwin.ClientSearchBox.SetAccountId(AccountId, true, "");
            if (MandateIdList.Count > 0)
            {
                MandateIdList.Clear();
            }
        }
        /// <summary>
        /// Opens the shared add-mandate window for the selected account. The window is created once
        /// and reused, and its shared view model is reset and then loaded with the account's cached
        /// client details before the window is shown.
        /// </summary>
        public void AddNewMandateId()
        {
            if (!targetwin.ClientSearchBox.IsAccountIdSelected(null))
            {
                return;
            }
            if (MutualFundStores._winAddMandate == null)
            {
                MutualFundStores._winAddMandate = new AddMandateIdWindow();
            }
            var details = MutualFundStores.entitystore.GetClientDetails(targetwin.ClientSearchBox.GetSelectedClientId());
            MutualFundStores._viewMandateId.ResetUI();
            MutualFundStores._viewMandateId.LoadClientDetails(details);

            MutualFundStores.uftactions.InvokeWindow(MutualFundStores._winAddMandate, false, null);
        }
        
        /// <summary>
        /// Prepares the form to modify an existing order. AllowModify goes false and IsModifyMode
        /// goes true until ResetUi restores them, so PlaceOrder takes the modify path.
        /// </summary>
        public void LoadModifyOrder(MFOrderBookItem item)
            {
            AllowModify = false;
            IsModifyMode = true;
            CurrentObItem = item;

            PlaceBtnText = "Modify Order";
            if (targetwin != null)
            {
                    targetwin.ScripSearchBox.SetExchTrdSym(item.Exchange, item.Token,true);
            

                targetwin.ClientSearchBox.SetAccountId(item.Account,true,Exchange);
            }
            
            Folio = item.FolioNo;
            EUIN = item.EUIN;
            // The remaining fields are copied from the order book row; setting SelectedFreq
            // reloads the scheme limits, which resets Amount and EndPeriod to the scheme minimums,
            // so Amount is set again afterwards.
            SelectedKYC = item.kycstatus;
            Amount = item.Price;
            SelectedTxnType = item.PurchaseType;
            SelectedTxnMode = item.DpTrans;
            WindowTitle = "Modify SIP";
            // Convert.ToDateTime parses with the current culture and throws FormatException on
            // text it cannot parse. A null string gives DateTime.MinValue.
            StartDateSelected = Convert.ToDateTime(item.sipstartdate);
            EndDateSelected = Convert.ToDateTime(item.sipenddate);
            
            // This must be assigned before SelectedFreq, because the frequency setter passes
            // currentwatchitem to GetSipDetails and would otherwise load limits from the previous
            // scheme.
            currentwatchitem = MutualFundStores.scripstore.GetScripInfo(item.Exchange + "|" + item.Token);
            SelectedFreq = item.sipFreqType;
            Amount = item.Price;
            // The mandate id comes straight from the order; the mandate list itself is not filled
            // here.
            XsipMandateId = item.xsipmandateid;
            Brokerage = item.brokerage;
        }

        /// <summary>
        /// Completes a queued new order once its account's client details arrive. The first DP
        /// account number decides the depository type. A sequence with no queued order, such as 0,
        /// does nothing.
        /// </summary>
        public void SendPlaceOrderRequest(int sequence,OmsProtos.ClientDetails details)
        {
            OmsProtos.PlaceOrderParams request = null;
            if (SipPlaceOrderParamsMap.ContainsKey(sequence))
            {
                request = SipPlaceOrderParamsMap[sequence];
                // Only an empty list, or a first entry equal to a single space, counts as a
                // missing DP id. In that case the order is not placed and the user is told.
                if (!(details.DpAcctNums.Count > 0 && details.DpAcctNums[0] != " "))
                {
                  
                    {
                        MutualFundStores.uftactions.AddLog("Could not purchase mutual fund because DP Id not found for the Account :" + details.AcctId, "REQUEST", ApiConstants.LogMsgType.DEFAULT);
                        MutualFundStores.uftactions.ShowMessageBox(null, "Purchase", "Could not purchase mutual fund because DP Id not found for the Account :" + details.AcctId, ApiConstants.IconType.Error);
                        EntityStore.ClientDetailsMap.Remove(details.AcctId);
                    }
                }
                else
                {
                    // A first DP entry that starts with a digit marks the order CDSL; any other
                    // first character marks it NSDL. For example, an id beginning with '1' goes
                    // CDSL, and one beginning with a letter goes NSDL.
                    if (char.IsDigit(details.DpAcctNums[0][0]))
                    {
                        request.DpTrans = "CDSL";
                        OrderHandler.PlaceMFOrder(OnPlaceOrderResponse, request, "");
                            
                    }
                    else
                    {
                        request.DpTrans = "NSDL";
                        OrderHandler.PlaceMFOrder(OnPlaceOrderResponse, request, "");
                    }
                }
                // The entry is removed in every branch, so each queued order is tried once. If the
                // DP check fails, the order is dropped and has to be placed again.
                SipPlaceOrderParamsMap.Remove(sequence);
            }
        }
        /// <summary>
        /// Puts the new id at the front of the list and selects it as the order's mandate id.
        /// </summary>
        public void AddMandateIdtoList(string MandateId)
        {
            MandateIdList.Insert(0, MandateId);
            if (MandateIdList.Count > 0)
            {
                XsipMandateId = MandateIdList[0];
            }
        }

        /// <summary>
        /// Adds the cached mandate ids for AccountId without clearing first. Each id is inserted at
        /// index 0, so the list ends up reversed and the last mandate becomes the selection. For
        /// example, mandates A, B, C give the list C, B, A, and XsipMandateId becomes C.
        /// </summary>
        public void SetMandateId()
        {
            if (!string.IsNullOrEmpty(AccountId))
            {
                var detail = MutualFundStores.entitystore.GetClientDetails(AccountId);  
                // Details not cached yet are skipped; the list is filled when their response ends.
                if (detail == null)
                    return;
                foreach (var item in detail.MandateParams)
                    {
                        MandateIdList.Insert(0, item.MandateId);
                    }
                    if (MandateIdList.Count > 0)
                    {
                        XsipMandateId = MandateIdList[0];
                    }
            }
        }

        /// <summary>
        /// Requires a selected account. The fresh details arrive through OnGetClientDetailsResp,
        /// which caches them and, at the end of the response, calls SetMandateId to add their
        /// mandate ids.
        /// </summary>
        public void RefreshMandateId()
        {
            if (!targetwin.ClientSearchBox.IsAccountIdSelected(targetwin))
            {
                return;
            }
            // The refresh uses sequence 0, under which no order is ever queued, so its response
            // sends no queued order.
            ReqHandler.SendGetclientDetailsRequest(OnGetClientDetailsResp, 0, targetwin.ClientSearchBox.GetSelectedClientId());
        }
        #endregion

        #region Call Back

        /// <summary>
        /// Handles the place-order response on the WPF dispatcher thread, which the message boxes
        /// and bound state require. Acknowledgement messages are shown from the non-final parts,
        /// and the final part's payload is checked for an error code.
        /// </summary>
        public void OnPlaceOrderResponse(ProtoBuf.IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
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

        public void OnModidyOrderResponse(ProtoBuf.IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (IsEndofResp)
                {
                    return;
                }
                
            });
        }

        /// <summary>
        /// Handles client-details responses for both queued orders and plain account lookups. Each
        /// non-final part carries one account's details, and the final part only reloads mandates
        /// and logs.
        /// </summary>
        public void OnGetClientDetailsResp(ProtoBuf.IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            int sequence = 0;
            var cliendetailsresp = Response as OmsProtos.ClientDetails;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (EchoBack != null)
                {
                   // The echo bytes are read as ASCII text and parsed as the sequence number. A
                   // null echo leaves 0, which matches no queued order.
                   sequence = GeneralConvertor.GetIntValue(Encoding.ASCII.GetString(EchoBack));
                }
                if (!IsEndofResp)
                {
                    if (cliendetailsresp != null)
                    {
                        // The queued order for this sequence is sent, or dropped, before the
                        // details are added to the cache.
                        SendPlaceOrderRequest(sequence, cliendetailsresp);
                        MutualFundStores.entitystore.AddtoClientDetailsMap(cliendetailsresp);
                    }
                }
                else
                {
                   // By the end marker, the details have been cached by the earlier parts, so
                   // SetMandateId can read them for the current AccountId.
                   SetMandateId();
                   MutualFundStores.uftactions.AddLog("Response received for Get Client Details", "ORDER", ApiConstants.LogMsgType.RawLog);
                }

            });

        }
        
 #endregion
    }
}
