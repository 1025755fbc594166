using SyreVex;
using DevExpress.Xpf.Core;
using OmsProtos;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace EquitySipPlugin
{
    /// <summary>
    /// Backs the create/modify SIP form (CreateEquitySipWin). One instance is shared through
    /// EquitySipPluginStores._viewCreateSip; the book resets it before each use. The basket rows
    /// are EquityScripItems, by amount (Price, in rupees) or by quantity (Qty).
    /// </summary>
    public class CreateEquitySipViewModel : BaseViewModel
    {
        #region INIT
        private CreateEquitySipWin targetWin;

        private RelayCommand _cmdAddScrip;
        private RelayCommand _cmdPlaceSip;
        private RelayCommand _cmdResetUI;

        public RelayCommand cmdAddScrip
        {
            get => _cmdAddScrip;
            set
            {
                if (Equals(_cmdAddScrip, value)) return;
                _cmdAddScrip = value;
                OnPropertyChanged("cmdAddScrip");
            }
        }
        public RelayCommand cmdPlaceSip
        {
            get => _cmdPlaceSip;
            set
            {
                if (Equals(_cmdPlaceSip, value)) return;
                _cmdPlaceSip = value;
                OnPropertyChanged("cmdPlaceSip");
            }
        }
        public RelayCommand cmdResetUI
        {
            get => _cmdResetUI;
            set
            {
                if (Equals(_cmdResetUI, value)) return;
                _cmdResetUI = value;
                OnPropertyChanged("cmdResetUI");
            }
        }

        public CreateEquitySipViewModel()
        {
            // The list order gives the frequency codes the server uses: Daily 0, Weekly 1,
            // Fortnightly 2, Monthly 3 (as SipStore.GetFreqName reads them back).
            FrequencyList = new List<string> { "Daily", "Weekly", "Fortnightly", "Monthly" };
            InvestTypeList = new List<string> { EquitySipConstants.AMOUNT, EquitySipConstants.QUANTITY };
            ExchangeList = new ObservableCollection<string>();
            BasketList = new ObservableCollectionCore<EquityScripItems>();

            cmdAddScrip = new RelayCommand(() => AddScripToBasket());
            cmdPlaceSip = new RelayCommand(() => PlaceSip());
            cmdResetUI = new RelayCommand(() => ResetCreateSIPUI());
        }
        #endregion

        #region PROPERTIES
        string _windowtitle = "Create SIP";
        public string WindowTitle
        {
            get => _windowtitle;
            set
            {
                if (string.Equals(_windowtitle, value)) return;
                _windowtitle = value;
                OnPropertyChanged("WindowTitle");
            }
        }
        string _placebtntext = "Place SIP";
        public string PlaceBtnText
        {
            get => _placebtntext;
            set
            {
                if (string.Equals(_placebtntext, value)) return;
                _placebtntext = value;
                OnPropertyChanged("PlaceBtnText");
            }
        }
        string _addbtntext = "Add";
        public string AddBtnText
        {
            get => _addbtntext;
            set
            {
                if (string.Equals(_addbtntext, value)) return;
                _addbtntext = value;
                OnPropertyChanged("AddBtnText");
            }
        }

        bool _ismodifymode;
        public bool IsModifyMode
        {
            get => _ismodifymode;
            set
            {
                if (_ismodifymode == value) return;
                _ismodifymode = value;
                OnPropertyChanged("IsModifyMode");
            }
        }
        /// <summary>
        /// Id of the SIP being modified; it goes in SIPDetails._Internal and as the esmod extra
        /// field.
        /// </summary>
        public ulong ModifySipId { get; set; }

        string _sipname;
        public string SipName
        {
            get => _sipname;
            set
            {
                if (string.Equals(_sipname, value)) return;
                _sipname = value;
                OnPropertyChanged("SipName");
            }
        }
        DateTime _startdateselected = DateTime.Today;
        public DateTime StartDateSelected
        {
            get => _startdateselected;
            set
            {
                if (DateTime.Equals(_startdateselected, value)) return;
                _startdateselected = value;
                OnPropertyChanged("StartDateSelected");
            }
        }
        public List<string> FrequencyList { get; }
        int _frequency = -1;
        /// <summary>
        /// Frequency code, also the index in FrequencyList; -1 while none is chosen.
        /// </summary>
        public int Frequency
        {
            get => _frequency;
            set
            {
                if (_frequency == value) return;
                _frequency = value;
                OnPropertyChanged("Frequency");
            }
        }
        int _endperiod;
        /// <summary>
        /// Number of instalments.
        /// </summary>
        public int EndPeriod
        {
            get => _endperiod;
            set
            {
                if (_endperiod == value) return;
                _endperiod = value;
                OnPropertyChanged("EndPeriod");
            }
        }
        string _accountid = string.Empty;
        public string AccountId
        {
            get => _accountid;
            set
            {
                if (string.Equals(_accountid, value)) return;
                _accountid = value;
                OnPropertyChanged("AccountId");
            }
        }

        public ObservableCollection<string> ExchangeList { get; }
        public List<string> InvestTypeList { get; }
        string _selectedinvesttype = EquitySipConstants.AMOUNT;
        public string SelectedInvestType
        {
            get => _selectedinvesttype;
            set
            {
                if (string.Equals(_selectedinvesttype, value)) return;
                _selectedinvesttype = value;
                OnPropertyChanged("SelectedInvestType");
            }
        }
        bool _isamount = true;
        public bool IsAmount
        {
            get => _isamount;
            set
            {
                if (_isamount == value) return;
                _isamount = value;
                OnPropertyChanged("IsAmount");
            }
        }
        bool _isqty;
        public bool IsQty
        {
            get => _isqty;
            set
            {
                if (_isqty == value) return;
                _isqty = value;
                OnPropertyChanged("IsQty");
            }
        }
        long _qty;
        public long Qty
        {
            get => _qty;
            set
            {
                if (_qty == value) return;
                _qty = value;
                OnPropertyChanged("Qty");
            }
        }
        double _price;
        /// <summary>
        /// Amount to invest in the scrip each period, in rupees.
        /// </summary>
        public double Price
        {
            get => _price;
            set
            {
                if (_price == value) return;
                _price = value;
                OnPropertyChanged("Price");
            }
        }
        ScripData _currentscripinfo;
        public ScripData CurrentScripInfo
        {
            get => _currentscripinfo;
            set
            {
                if (Equals(_currentscripinfo, value)) return;
                _currentscripinfo = value;
                OnPropertyChanged("CurrentScripInfo");
            }
        }

        public ObservableCollectionCore<EquityScripItems> BasketList { get; }
        EquityScripItems _selecteditem;
        public EquityScripItems SelectedItem
        {
            get => _selecteditem;
            set
            {
                if (Equals(_selecteditem, value)) return;
                _selecteditem = value;
                OnPropertyChanged("SelectedItem");
            }
        }
        #endregion

        #region METHODS
        public void SetTargetWin(CreateEquitySipWin win)
        {
            targetWin = win;
            if (ExchangeList.Count == 0 && EquitySipPluginStores.uftactions != null)
            {
                foreach (var exch in EquitySipPluginStores.uftactions.GetEnabledExchange())
                {
                    if (!ExchangeList.Contains(exch))
                        ExchangeList.Add(exch);
                }
            }
        }

        /// <summary>
        /// Scrip search callback: the chosen scrip becomes the current one, and in quantity mode
        /// the quantity box steps by its lot size.
        /// </summary>
        public void OnScripSelection()
        {
            if (targetWin == null) return;
            CurrentScripInfo = targetWin.ScripSearchBox.GetSelectedScrip();
            if (CurrentScripInfo != null && IsQty)
            {
                targetWin.QtyTxt.SetLotQty(CurrentScripInfo);
            }
        }

        public void AccountSelectionCallBack()
        {
            if (targetWin == null) return;
            AccountId = targetWin.ClientSearchBox.GetSelectedClientId();
        }

        /// <summary>
        /// Add button: checks the scrip and the amount or quantity, then adds the line (or updates
        /// the line of the same scrip).
        /// </summary>
        public void AddScripToBasket()
        {
            if (targetWin != null && !targetWin.ScripSearchBox.IsScripSelected(targetWin, "SIP"))
                return;
            if (IsQty)
            {
                if (!EquityUtils.ValidateQtyForLotSize(Qty, CurrentScripInfo, "Quantity", targetWin, true))
                    return;
            }
            else if (Price <= 0)
            {
                EquitySipPluginStores.uftactions.ShowMessageBox(targetWin, "SIP", "Please enter amount", ApiConstants.IconType.Warning);
                return;
            }
            AddUpdateBasketItem(CurrentScripInfo);
            AddBtnText = "Add";
            targetWin?.ScripSearchBox.ClearSeacrh();
        }

        /// <summary>
        /// One line per scrip: a scrip already in the basket gets the new amount or quantity.
        /// Quantity is kept in shares (lots converted for exchanges logged in lots).
        /// </summary>
        public EquityScripItems AddUpdateBasketItem(ScripData scrip)
        {
            var item = BasketList.FirstOrDefault(x => x.Exchange == scrip.Exchange && x.Token == scrip.Token);
            if (item == null)
            {
                item = new EquityScripItems();
                item.Exchange = scrip.Exchange;
                item.Token = scrip.Token;
                item.TrdSym = scrip.TradingSymbol;
                item.Product = EquitySipConstants.PRODUCT_C;
                BasketList.Add(item);
            }
            item.scripinfo = scrip;
            item.IsQty = IsQty;
            item.IsAmount = !IsQty;
            if (IsQty)
            {
                item.Qty = GeneralConvertor.GetActualQty(Qty, scrip).ToString();
                item.Price = string.Empty;
            }
            else
            {
                item.Price = Price.ToString("F2", CultureInfo.InvariantCulture);
                item.Qty = string.Empty;
            }
            return item;
        }

        public void DeleteSelectedScrip()
        {
            if (SelectedItem == null) return;
            BasketList.Remove(SelectedItem);
            SelectedItem = null;
        }

        /// <summary>
        /// Puts the selected basket line back into the entry fields; Add then updates it.
        /// </summary>
        public void LoadModifyScripItem()
        {
            var item = SelectedItem;
            if (item == null) return;
            CurrentScripInfo = item.scripinfo;
            // The type is set first: the form's handler clears the other box when it changes.
            SelectedInvestType = item.IsQty ? EquitySipConstants.QUANTITY : EquitySipConstants.AMOUNT;
            IsQty = item.IsQty;
            IsAmount = !item.IsQty;
            Qty = item.IsQty ? GeneralConvertor.GetDisplayQty(GeneralConvertor.GetLongValue(item.Qty), item.scripinfo) : 0;
            Price = item.IsQty ? 0 : GeneralConvertor.GetDoubleValue(item.Price);
            AddBtnText = "Update";
            if (targetWin != null)
            {
                targetWin.ExchangeCombo.SelectedItem = item.Exchange;
                targetWin.ScripSearchBox.SetExchTrdSym(item.Exchange, item.Token, false);
                CurrentScripInfo = targetWin.ScripSearchBox.GetSelectedScrip() ?? item.scripinfo;
            }
        }

        public void ResetCreateSIPUI()
        {
            IsModifyMode = false;
            ModifySipId = 0;
            WindowTitle = "Create SIP";
            PlaceBtnText = "Place SIP";
            AddBtnText = "Add";
            SipName = string.Empty;
            StartDateSelected = DateTime.Today;
            Frequency = -1;
            EndPeriod = 0;
            AccountId = string.Empty;
            SelectedInvestType = EquitySipConstants.AMOUNT;
            IsAmount = true;
            IsQty = false;
            Qty = 0;
            Price = 0;
            CurrentScripInfo = null;
            SelectedItem = null;
            BasketList.Clear();
            if (targetWin != null)
            {
                SetSearchBoxes(string.Empty);
            }
        }

        /// <summary>
        /// Clears the scrip search and shows accountId in the client box.
        /// </summary>
        private void SetSearchBoxes(string accountId)
        {
            targetWin.ScripSearchBox.ClearSeacrh();
            targetWin.ClientSearchBox.SetAccountId(accountId);
        }

        /// <summary>
        /// Fills the form from a book row for modification; the basket gets copies of its lines,
        /// so the book row changes only when the server's details come back.
        /// </summary>
        public void LoadModifyOrder(EquitySIPItems item)
        {
            LoadSipItem(item);
            if (targetWin != null)
            {
                SetSearchBoxes(item.AccId);
            }
        }

        /// <summary>
        /// The form's fields and basket from the book row (the window's search boxes aside).
        /// </summary>
        public void LoadSipItem(EquitySIPItems item)
        {
            IsModifyMode = true;
            ModifySipId = GeneralConvertor.GetULongValue(item.SIPId);
            WindowTitle = "Modify SIP : " + item.SIPId;
            PlaceBtnText = "Modify SIP";
            SipName = item.SipName;
            // The book shows the start date as GeneralConvertor's "dd-MM-yyyy HH:mm:ss" text.
            if (DateTime.TryParseExact(item.StartDate, "dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime start))
            {
                StartDateSelected = start.Date;
            }
            Frequency = FrequencyList.IndexOf(item.Frequency ?? string.Empty);
            EndPeriod = item.EndPeriod;
            AccountId = item.AccId;
            foreach (var line in item.ScripData)
            {
                var copy = new EquityScripItems();
                copy.Exchange = line.Exchange;
                copy.Token = line.Token;
                copy.TrdSym = line.TrdSym;
                copy.Product = line.Product;
                copy.scripinfo = line.scripinfo;
                copy.IsQty = line.IsQty;
                copy.IsAmount = line.IsAmount;
                copy.Qty = line.Qty;
                copy.Price = line.Price;
                BasketList.Add(copy);
            }
        }

        /// <summary>
        /// Place/Modify button.
        /// </summary>
        public void PlaceSip()
        {
            if (!ValidateUI()) return;
            SendSip();
        }

        /// <summary>
        /// Checks stop at the first failure, each with its own message.
        /// </summary>
        public bool ValidateUI()
        {
            string msg = string.Empty;
            if (string.IsNullOrWhiteSpace(SipName))
                msg = "Please enter SIP name";
            else if (targetWin != null && !targetWin.ClientSearchBox.IsAccountIdSelected(targetWin))
                return false;
            else if (string.IsNullOrEmpty(AccountId))
                msg = "Please select a client";
            else if (Frequency < 0 || Frequency >= FrequencyList.Count)
                msg = "Please select frequency";
            else if (EndPeriod <= 0)
                msg = "Please enter end period";
            else if (BasketList.Count == 0)
                msg = "Please add a scrip to the basket";

            if (!string.IsNullOrEmpty(msg))
            {
                EquitySipPluginStores.uftactions.ShowMessageBox(targetWin, "SIP", msg, ApiConstants.IconType.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The SIP as the server takes it: start date as Unix seconds of the chosen day in Indian
        /// time, amounts in paise (rupees × 100, read back by SipStore with the same divisor),
        /// product C; a modify carries the SIP id in _Internal.
        /// </summary>
        public SIPDetails BuildSipDetails()
        {
            var sipdetails = new SIPDetails();
            sipdetails.SipName = SipName;
            sipdetails.AcctId = AccountId;
            sipdetails.UserId = EquitySipPluginStores.NorenApi.GetUserId();
            sipdetails.BrokerId = EquitySipPluginStores.NorenApi.GetBrokerId();
            sipdetails.StartDate = EquityUtils.GetConvertedTimeFromUTCToInd(StartDateSelected);
            sipdetails.Frequency = Frequency;
            sipdetails.EndPeriod = EndPeriod;
            if (IsModifyMode)
            {
                sipdetails._Internal = new SIPInternal();
                sipdetails._Internal.Sipid = ModifySipId;
            }
            foreach (var item in BasketList)
            {
                var scrip = new SIPBasket();
                scrip.ExchSeg = item.Exchange;
                scrip.Token = item.Token;
                scrip.TradingSymbol = item.TrdSym;
                scrip.Product = EquitySipConstants.PRODUCT_C;
                if (item.IsQty)
                {
                    scrip.QtyToFill = GeneralConvertor.GetLongValue(item.Qty);
                }
                else
                {
                    scrip.PriceToFill = (long)Math.Round(GeneralConvertor.GetDoubleValue(item.Price) * 100);
                }
                sipdetails.Scrips.Add(scrip);
            }
            return sipdetails;
        }

        /// <summary>
        /// Sends the SIP: "esreg" for a new one, "esmod" with the SIP id for a modification.
        /// </summary>
        public bool SendSip()
        {
            var sipdetails = BuildSipDetails();
            if (IsModifyMode)
                return ReqHandler.PlaceModifySipBasket(OnModifySipResponse, sipdetails);
            return ReqHandler.PlaceSipBasket(OnPlaceSipResponse, sipdetails);
        }
        #endregion

        #region RESPONSE_PARSER METHODS
        public void OnPlaceSipResponse(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            OnSipAck(Response as SIPAck, IsEndofResp, "Placed");
        }

        public void OnModifySipResponse(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            OnSipAck(Response as SIPAck, IsEndofResp, "Modified");
        }

        /// <summary>
        /// An OK ack closes the form and brings the SIP's details into the book (each id in the ack
        /// by "esdets", or the whole list when the ack names none); any other status is shown. End
        /// markers change nothing.
        /// </summary>
        private void OnSipAck(SIPAck SipData, bool IsEndofResp, string action)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (IsEndofResp || SipData == null) return;
                if (SipData.ReqStatus == "OK")
                {
                    if (SipData.Sipids != null && SipData.Sipids.Length > 0)
                    {
                        foreach (var sipid in SipData.Sipids)
                        {
                            EquitySipPluginStores.NorenApi.Noren_AddToLog("SIP: " + sipid.ToString() + " " + action + " Successfully", "");
                            ReqHandler.GetSipBasketDetails(EquitySipPluginStores._viewEqtSipBook.OnGetSipBasketDetailsResponse, sipid);
                        }
                    }
                    else
                    {
                        EquitySipPluginStores.NorenApi.Noren_AddToLog("SIP " + action + " Successfully", "");
                        EquitySipPluginStores._viewEqtSipBook.GetSipOrders();
                    }
                    ResetCreateSIPUI();
                    targetWin?.Close();
                }
                else
                {
                    EquitySipPluginStores.uftactions.ShowMessageBox(targetWin, "SIP", "SIP not " + action.ToLower() + ": " + SipData.ReqStatus, ApiConstants.IconType.Error);
                }
            });
        }
        #endregion
    }
}
