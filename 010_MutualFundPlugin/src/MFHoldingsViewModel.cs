/*
 * Loads one account's mutual fund holdings and starts redeem or purchase orders from the selected
 * holding. GetMFHoldings chooses the account, clears the list, disables refresh and sends the
 * request. OnGetAllMfHoldingsResponse then runs on the UI dispatcher. It adds each
 * HoldingInfoParam through AddHoldingsToList until the end marker, which re-enables refresh and
 * logs the count. Adding a holding also requests scrip info for tokens that neither the scrip
 * store nor OrderStore.scripsmap already knows.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using SyreVex;
using OmsProtos;
using ApiConstants = SyreVex.ApiConstants;

namespace MutualFundPlugin
{
    public class MFHoldingsViewModel : BaseViewModel
    {
        public MFHoldingsViewModel()
        {
            MFHoldingsList = new ObservableCollection<HoldingsItem>();

            cmdGetHoldings = new RelayCommand(delegate () { GetMFHoldings(); });
            cmdRedeemOrder = new RelayCommand(delegate () { InvokeRedeemOrder(); });

            cmdPurchaseOrder = new RelayCommand(delegate () { InvokePurchaseOrder(); });
        }

        #region properties

        /// <summary>
        /// Set through SetTargetWin. GetMFHoldings reads its ClientSearchBox whenever IsVisiblePrev
        /// is true.
        /// </summary>
        public MFHoldingsWIn targetWin;
        /// <summary>
        /// Selects the account source in GetMFHoldings: the search box when true, otherwise the
        /// first account from uftactions.
        /// </summary>
        public bool _isvisibleprev = true;
        /// <summary>
        /// Starts false, goes false when a request is sent, and goes true again at the
        /// end-of-response callback.
        /// </summary>
        public bool _enablerefreshbut = false;
        public string _accountid;
        private RelayCommand _cmdGetHoldings;
        private RelayCommand _cmdRedeemOrder;
        private RelayCommand _cmdPurchaseOrder;


        public RelayCommand cmdGetHoldings
        {
            get { return _cmdGetHoldings; }
            set
            {
                if (Equals(_cmdGetHoldings, value))
                    return;
                _cmdGetHoldings = value;
                OnPropertyChanged("cmdGetHoldings");
            }
        }

        public RelayCommand cmdRedeemOrder
        {
            get { return _cmdRedeemOrder; }
            set
            {
                if (Equals(_cmdRedeemOrder, value))
                    return;
                _cmdRedeemOrder = value;
                OnPropertyChanged("cmdRedeemOrder");
            }
        }

        public RelayCommand cmdPurchaseOrder
        {
            get { return _cmdPurchaseOrder; }
            set
            {
                if (Equals(_cmdPurchaseOrder, value))
                    return;
                _cmdPurchaseOrder = value;
                OnPropertyChanged("cmdPurchaseOrder");
            }
        }

        public bool IsVisiblePrev
        {
            get { return _isvisibleprev; }
            set
            {
                if (_isvisibleprev == value)
                    return;
                _isvisibleprev = value;
                OnPropertyChanged("IsVisiblePrev");
            }
        }

        public bool EnableRefreshButton
        {
            get => _enablerefreshbut;
            set
            {
                if (_enablerefreshbut == value)
                    return;
                _enablerefreshbut = value;
                OnPropertyChanged("EnableRefreshButton");
            }
        }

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

        private ObservableCollection<HoldingsItem> _mfholdings;

        public ObservableCollection<HoldingsItem> MFHoldingsList
        {
            get { return _mfholdings; }
            set
            {
                if (Equals(_mfholdings, value))
                    return;
                _mfholdings = value;
                OnPropertyChanged("MFHoldingsList");
            }
        }

        public HoldingsItem _selecteditem = null;

        public HoldingsItem SelectedItem
        {
            get { return _selecteditem; }
            set
            {
                if (Equals(_selecteditem, value))
                    return;
                _selecteditem = value;
                OnPropertyChanged("SelectedItem");
            }
        }

        #endregion

        #region helpers


        public void SetTargetWin(MFHoldingsWIn win)
        {
            targetWin = win;
        }

        internal void AccountSelectionCallBack()
        {
            targetWin.ClientSearchBox.GetSelectedClientId();
        }

        public bool GetMFHoldings()
        {

            if (IsVisiblePrev)
            {
                AccountId = targetWin.ClientSearchBox.GetSelectedClientId();
            }

            else
            {
                // If no account ids exist, AccountId keeps its previous value, which may be an
                // account loaded earlier.
                if (MutualFundStores.uftactions.GetAccountIds().Count > 0)
                    AccountId = MutualFundStores.uftactions.GetAccountIds()[0];
            }

            // The list is cleared before AccountId is checked, so a rejected request still leaves
            // the grid empty.
            if (MFHoldingsList.Count > 0)
                MFHoldingsList.Clear();

            if (string.IsNullOrEmpty(AccountId))
            {
                MutualFundStores.uftactions.ShowMessageBox(null, "Invalid Input", "Please Select AccountId",
                    SyreVex.ApiConstants.IconType.Warning);
                return false;
            }

            // Refresh stays disabled until the end marker arrives. The early return above skips
            // this, so a failed check leaves the button as it was.
            EnableRefreshButton = false;
            ReqHandler.SendGetAllMFHoldings(OnGetAllMfHoldingsResponse, AccountId);
            return true;
        }

        public void AddHoldingsToList(HoldingInfoParam holding)
        {
            HoldingsItem _holdingitem = new HoldingsItem();

            ScripData scripdata = null;

            // A holding without Holdingdata is dropped without adding a row.
            if (holding.Holdingdata != null)
            {
                // Only the first exchange segment and token are used, which requires both lists to
                // have at least one entry.
                _holdingitem.Exchange = holding.Holdingdata.ExchSegs[0];
                _holdingitem.Token = holding.Holdingdata.Tokens[0];

                // Scrip lookups use the key "Exchange|Token". If no scrip is found, the symbol and
                // company fields stay unset.
                scripdata = MutualFundStores.uftactions.GetScripInfoFrmToken(_holdingitem.Exchange + "|" + _holdingitem.Token);
                if (scripdata != null)
                {
                    _holdingitem.TrdSymbol = scripdata.TradingSymbol;
                    _holdingitem.SymbolName = scripdata.SymbolName;
                    _holdingitem.CompanyName = scripdata.CompanyName;
                }

                _holdingitem.HoldingQty = holding.Holdingdata.HoldingQty;
                _holdingitem.Product = MutualFundStores.uftactions.GetProdUiAliasName(holding.Holdingdata.Product);
                _holdingitem.AccountId = holding.Holdingdata.AcctId;
                _holdingitem.UsedQty = holding.UsedQty;

                _holdingitem.DPHoldingsQty = holding.Holdingdata.DpHoldingQty;
                _holdingitem.BenHoldingsQty = holding.Holdingdata.BenfHoldingQty;
                _holdingitem.UnPledgedQty = holding.Holdingdata.UnplgdHoldingQty;
                _holdingitem.NonPOAQty = holding.Holdingdata.NpoaDispQty;

                _holdingitem.BrokerCollateralQty = holding.Holdingdata.BrokerCollateralQty;
                _holdingitem.BrokerHairCut = holding.Holdingdata.BrokerHairCut;
                // The price is passed through dConvertPaisaToRupees before display.
                _holdingitem.ActualPrice = GeneralConvertor.dConvertPaisaToRupees(holding.Holdingdata.UploadPrice);

                _holdingitem.IsCollateral = holding.Holdingdata.IsCollateral;
                // Collateral fields are filled only for collateral holdings. Modes 0, 1 and 2 map
                // to "CP", "LT" and "WC"; any other value leaves CollateralMode unset.
                if (holding.Holdingdata.IsCollateral == true)
                {
                    switch (holding.Holdingdata.CollateralMode)
                    {
                        case 0:
                            _holdingitem.CollateralMode = "CP";
                            break;
                        case 1:
                            _holdingitem.CollateralMode = "LT";
                            break;
                        case 2:
                            _holdingitem.CollateralMode = "WC";
                            break;
                    }
                    _holdingitem.CollateralQty = holding.Holdingdata.CollateralQty;
                    _holdingitem.HairCut = holding.Holdingdata.HairCut;
                }

                MFHoldingsList.Add(_holdingitem);

                // Requests scrip info only when neither store knows the token. Adding the token to
                // scripsmap marks it as requested, so later holdings with that token do not send
                // again. The map is keyed by token alone, without the exchange.
                if (MutualFundStores.scripstore.GetScripInfo(_holdingitem.Exchange + "|" + _holdingitem.Token) == null &&
                    !OrderStore.scripsmap.ContainsKey(_holdingitem.Token))
                {
                    ReqHandler.Send_GetScripsInfoRequest(MutualFundStores.scripstore.OnScripStoreInfoResponse,
                        _holdingitem.Exchange, _holdingitem.Token, null);
                    OrderStore.scripsmap.Add(_holdingitem.Token, 0);
                }
            }
        }

        public void InvokeRedeemOrder()
        {
            if (SelectedItem == null)
                return;

            // The order window is created on first use and reused after that. Its view model is
            // reset and then loaded from the selected holding before the window is shown.
            if (MutualFundStores._winRedeemOE == null)
                MutualFundStores._winRedeemOE = new MFRedeemOEWin();

            MutualFundStores._viewMFRedeementry.ResetUi();
            MutualFundStores._viewMFRedeementry.LoadFromHoldings(SelectedItem);
            
            MutualFundStores.uftactions.InvokeWindow(MutualFundStores._winRedeemOE, false);
        }

        public void InvokePurchaseOrder()
        {
            if (SelectedItem == null)
                return;

            if (MutualFundStores.MforderEntrywin == null)
                MutualFundStores.MforderEntrywin = new MFPurchaseOE();

            MutualFundStores._viewMForderentry.ResetUi();
            MutualFundStores._viewMForderentry.LoadfromHldings(SelectedItem);
        
            MutualFundStores.uftactions.InvokeWindow(MutualFundStores.MforderEntrywin, false);
        }

        /// <summary>
        /// The cast runs on the calling thread, and the list work runs on the dispatcher. EchoBack,
        /// if present, is decoded as ASCII only for the end-of-response log line, which reports the
        /// number of rows in the list.
        /// </summary>
        public void OnGetAllMfHoldingsResponse(ProtoBuf.IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            HoldingInfoParam _holdingparam = Response as HoldingInfoParam;
            Application.Current.Dispatcher.Invoke(delegate
            {
                string echo = string.Empty;

                if (EchoBack != null)
                    echo = System.Text.Encoding.ASCII.GetString(EchoBack);

                if (IsEndofResp == true)
                {
                    EnableRefreshButton = true;

                    MutualFundStores.uftactions.AddLog(
                        "Number of MF Holdings Retrieved for " + echo + ": " + MFHoldingsList.Count.ToString(),
                        "REQUEST");
                }
                else
                {
                    if (_holdingparam != null)
                    {
                        AddHoldingsToList(_holdingparam);
                    }
                }
            });
        }
        #endregion
    }
}
