/*
 * Builds a request that pairs an alert definition (name, trigger variables, validity) with one or
 * two order legs, and keeps the bindable fields a window needs to edit it. A window is attached
 * through AuthenticateTriggerOrderWindow and then filled by PopulateEntryWindow, either from a
 * market-watch scrip for a new entry or from an existing alert item for replacement, or cleared
 * with ClearEntryItems. Most methods read and write that window's controls directly, so it must be
 * attached first. Setting Exchange or IsBuy, or calling EntryMode, reloads product, order-type,
 * duration, transaction-type and dealer lists from NorenStores and selects their first entries, so
 * saved selections must be assigned afterwards. The create command routes by IsOCO to
 * PlaceTriggerOrder or PerFormOCOOrder, which validate through ExistsMustHaveValue (and
 * ValidateOCO for the second leg), send a place or replace request, and receive replies on the UI
 * thread in ProcessProtoMsg.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Core;
using MilaBex;
using SyreVex;
using NorenRTD;
using OmsProtos;
using ProtoBuf;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// View model for the trigger-order window. It derives from OrderEntryWindowViewModel and
    /// overrides IsModifyMode, OrderEntryTitle and SetOrderType. The margin check goes to the
    /// order-entry view model held in _orderEntryViewModel, not to the base.
    /// </summary>
    public sealed class TriggerOrderaEntryViewModel:OrderEntryWindowViewModel
    {
        /// <summary>
        /// Command behind the create button; the constructor sets it to a RelayCommand wrapping
        /// cmdCreateScripAlert_Click.
        /// </summary>
        private RelayCommand _cmdCreateScripAlert;
        /// <summary>
        /// Create-button handler. ManageOCOOrder chooses between the single-leg and the two-leg
        /// request using IsOCO.
        /// </summary>
        private void cmdCreateScripAlert_Click()
        {
            ManageOCOOrder();
        }
        /// <summary>
        /// Reached through the OnScripChanged delegate assigned in the constructor, so code holding
        /// that delegate can report a scrip change without calling ResetFields directly.
        /// </summary>
        internal void OnScripSelected()
        {
            ResetFields();
        }
        /// <summary>
        /// Builds the initial state before any window is attached. triggerOrderWin is still null
        /// here, so the window-dependent branches in EntryMode and in the Exchange setter are
        /// skipped. AuthenticateTriggerOrderWindow must be called before the methods that touch
        /// controls.
        /// </summary>
        public TriggerOrderaEntryViewModel()
        {
            // The two conditions are added in the order ccq, then ccr. DefaultWinFillBasicFields
            // picks index 0, so ccq is the default condition, and getAlert turns ccq into the cqg2
            // variant of an alert name.
            EnabledCondition = new List<string>();
            cmdCreateScripAlert = new RelayCommand(new Action(cmdCreateScripAlert_Click));
            EnabledCondition.Add(ConstantsApp.def.ccq);
            EnabledCondition.Add(ConstantsApp.def.ccr);
            // Starts in the et4 mode: buy colour, button text Brmv, IsBuy true and every modify
            // flag cleared. ProdList is loaded here for _exchange, which has not been set yet at
            // this point.
            EntryMode(UFTConstants.xf.et4);
            // AccountId comes from the globally selected client only when the entity store exists
            // and has at least one account. Otherwise it stays null until a populate method sets
            // it.
            if (NorenStores.entityStore != null && NorenStores.entityStore.GetAccounts().Count > 0)
            {
                AccountId = NorenStores.entityStore.GetSelectedClientId();
            }
            OnScripChanged = new Action(OnScripSelected);
            ProdList = new List<string>();
            OrderDur = new List<string>();
            OrderTypes = new ObservableCollection<string>();
            // Order types come from the user data for InitOrder mode with no exchange. Brsg is
            // removed so it does not appear in the list; it is selected only in code, when a
            // scrip's OptionType equals Brsg.
            OrderTypes = new ObservableCollection<string>(NorenStores.userData.GetOrderTypes(UFTConstants.OrderMode.InitOrder, string.Empty, string.Empty));
            if (OrderTypes.Contains(ConstantsApp.def.Brsg))
                OrderTypes.Remove(ConstantsApp.def.Brsg);
            // Command behind the margin button; it runs ManageTriggerOrder through
            // cmdClickOEOrderMargin_Click.
            cmdClickOEOrderMargin = new RelayCommand(new Action(cmdClickOEOrderMargin_Click));
            ExchPcodeList = new ObservableCollection<string>();
            srcCustFirm = new ObservableCollection<string>();
            // Client mode is the default. isDay already starts true, so the IsDay assignment
            // raises no notification and leaves IsDateChecked untouched.
            IsCli = true;
            IsDay = true;
        }
        /// <summary>
        /// The eight alert names the view can show. getAlert(name, condition) handles each of them,
        /// and getAlert_tostring returns only names from this set or an empty string.
        /// </summary>
        public static string[] AlertTypes = new string[] { ConstantsApp.def.row, ConstantsApp.def.cct, ConstantsApp.def.Brrt, ConstantsApp.def.Brrs, ConstantsApp.def.cck, ConstantsApp.def.cpw, ConstantsApp.def.ccn, ConstantsApp.def.Brly };
        /// <summary>
        /// Every property setter in this class follows the same pattern: it returns early when the
        /// new value equals the old one, so a repeated value raises no PropertyChanged. Strings
        /// compare ordinally; lists, collections and objects compare through object.Equals, which
        /// means reference equality for the list and collection types.
        /// </summary>
        public RelayCommand cmdCreateScripAlert
        {
            get
            {
                return _cmdCreateScripAlert;
            }
            set
            {
                var self = this;
                if (object.Equals(_cmdCreateScripAlert, value))
                    return;
                _cmdCreateScripAlert = value;
                self.OnPropertyChanged(ConstantsApp.def.cqk);
            }
        }
        private bool _isDateLoaded = false;
        public bool IsDateLoaded
        {
            get
            {
                return _isDateLoaded;
            }
            set
            {
                var self = this;
                if (_isDateLoaded == value)
                    return;
                _isDateLoaded = value;
                self.OnPropertyChanged(ConstantsApp.def.cpl);
            }
        }
        /// <summary>
        /// Exchange on the alert side, kept apart from Exchange (the order exchange).
        /// DefaultWinFillBasicFields sets it to the first entry of EnabledExch, and
        /// PopulateEntryWindow copies it from the alert item.
        /// </summary>
        private string _saExchange;
        public string SAExchange
        {
            get
            {
                return _saExchange;
            }
            set
            {
                var self = this;
                if (string.Equals(_saExchange, value, StringComparison.Ordinal))
                    return;
                _saExchange = value;
                self.OnPropertyChanged(ConstantsApp.def.cpm);
            }
        }
        /// <summary>
        /// The scrip whose ScripInfo drives quantity, price and disclosed-quantity validation and
        /// the price conversions. AssignScrip is the normal way to set it, because it also
        /// configures the window's edit boxes.
        /// </summary>
        private MarketWatchItem _currentScrip;
        public MarketWatchItem CurrentScrip
        {
            get
            {
                return _currentScrip;
            }
            set
            {
                var self = this;
                if (object.Equals(_currentScrip, value))
                    return;
                _currentScrip = value;
                self.OnPropertyChanged(ConstantsApp.def.cqj);
            }
        }
        /// <summary>
        /// Token of the alert's scrip, filled only from an existing alert item. Requests take their
        /// token from the scrip search selection instead.
        /// </summary>
        private string _saToken;
        public string SAToken
        {
            get
            {
                return _saToken;
            }
            set
            {
                var self = this;
                if (string.Equals(_saToken, value, StringComparison.Ordinal))
                    return;
                _saToken = value;
                self.OnPropertyChanged(ConstantsApp.def.cpj);
            }
        }
        private string _saSymbol;
        public string SASymbol
        {
            get
            {
                return _saSymbol;
            }
            set
            {
                var self = this;
                if (string.Equals(_saSymbol, value, StringComparison.Ordinal))
                    return;
                _saSymbol = value;
                self.OnPropertyChanged(ConstantsApp.def.cpi);
            }
        }
        private string _selectAlert;
        /// <summary>
        /// Reads the list from NorenStores.userData on every get, so a change in the user's enabled
        /// alert types shows up without a notification.
        /// </summary>
        public List<string> EnabledAlertTypes
        {
            get
            {
                return NorenStores.userData.GetEnabledAlertTypes();
            }
        }
        /// <summary>
        /// Alert name as shown in the UI, one of AlertTypes. getAlert combines it with
        /// SelectedCondition to form OiCreation.AlName, and ExistsMustHaveValue chooses its value
        /// checks by it.
        /// </summary>
        public string SelectAlert
        {
            get
            {
                return _selectAlert;
            }
            set
            {
                var self = this;
                if (string.Equals(_selectAlert, value, StringComparison.Ordinal))
                    return;
                _selectAlert = value;
                self.OnPropertyChanged(ConstantsApp.def.clh);
            }
        }
        /// <summary>
        /// Conditions offered to the user; the constructor fills it with ccq and ccr.
        /// </summary>
        private List<string> _enabledCondition;
        public List<string> EnabledCondition
        {
            get
            {
                return _enabledCondition;
            }
            set
            {
                var self = this;
                if (object.Equals(_enabledCondition, value))
                    return;
                _enabledCondition = value;
                self.OnPropertyChanged(ConstantsApp.def.cqn);
            }
        }
        private string _selectedCondition;
        private bool _isMarketProtectionEnabled;

        /// <summary>
        /// Market protection applies to the chosen order type (the market order types only).
        /// </summary>
        public bool IsMarketProtectionEnabled
        {
            get => _isMarketProtectionEnabled;
            set
            {
                if (_isMarketProtectionEnabled == value)
                    return;
                _isMarketProtectionEnabled = value;
                OnPropertyChanged(nameof(IsMarketProtectionEnabled));
            }
        }

        /// <summary>
        /// Goes through the property, so the change notification fires only when the flag actually
        /// changes.
        /// </summary>
        public void SetMarketProtection(bool isMarketProtectionEnabled)
        {
            IsMarketProtectionEnabled = isMarketProtectionEnabled;
        }

        /// <summary>
        /// In practice either ccq or ccr. In getAlert only ccq yields the cqg2 variant; every other
        /// value yields cph.
        /// </summary>
        public string SelectedCondition
        {
            get
            {
                return _selectedCondition;
            }
            set
            {
                var self = this;
                if (string.Equals(_selectedCondition, value, StringComparison.Ordinal))
                    return;
                _selectedCondition = value;
                self.OnPropertyChanged(ConstantsApp.def.cqm);
            }
        }
        /// <summary>
        /// Condition for the second leg. IsOCO forces it to ccr, and PopulateEntryWindow sets ccr
        /// again for OCO alerts.
        /// </summary>
        private string _ocoSelectedCondition;
        public string OCOSelectedCondition
        {
            get
            {
                return _ocoSelectedCondition;
            }
            set
            {
                var self = this;
                if (string.Equals(_ocoSelectedCondition, value, StringComparison.Ordinal))
                    return;
                _ocoSelectedCondition = value;
                self.OnPropertyChanged(ConstantsApp.def.cpk);
            }
        }
        /// <summary>
        /// Alert for the second leg. getOcoAlert reads this property directly and returns cps3 only
        /// when it equals row.
        /// </summary>
        private string _ocoSelectedAlert;
        public string OcoSelectedAlert
        {
            get
            {
                return _ocoSelectedAlert;
            }
            set
            {
                var self = this;
                if (string.Equals(_ocoSelectedAlert, value, StringComparison.Ordinal))
                    return;
                _ocoSelectedAlert = value;
                self.OnPropertyChanged(ConstantsApp.def.cql);
            }
        }
        /// <summary>
        /// Trigger value of the second leg as typed. PerFormOCOOrder sends it as the ccf2 variable,
        /// either converted as a price or read as a whole number, depending on the IsSymbolTrigger
        /// flag of UC_EditText_Value.
        /// </summary>
        private string _ocoValue;
        public string OCOValue
        {
            get
            {
                return _ocoValue;
            }
            set
            {
                var self = this;
                if (string.Equals(_ocoValue, value, StringComparison.Ordinal))
                    return;
                _ocoValue = value;
                self.OnPropertyChanged(ConstantsApp.def.cqo);
            }
        }
        /// <summary>
        /// Trigger value of the first leg, sent as the crp variable. DefaultWinFillBasicFields
        /// resets it to "0".
        /// </summary>
        private string _value;
        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                var self = this;
                if (string.Equals(_value, value, StringComparison.Ordinal))
                    return;
                _value = value;
                self.OnPropertyChanged(ConstantsApp.def.clg);
            }
        }
        /// <summary>
        /// Public backing field. Writing it directly skips both the notification and the
        /// IsDateChecked reset done by the setter below.
        /// </summary>
        public bool isDay = true;
        public bool IsDay
        {
            get
            {
                return isDay;
            }
            set
            {
                var self = this;
                if (isDay == value)
                    return;
                isDay = value;
                self.OnPropertyChanged(ConstantsApp.def.cqm2);
                // Switching to day validity unchecks the custom date, so a date chosen for a GTT
                // alert is not sent with a day alert; the place methods add ValidityTime only
                // while IsDateChecked is true. Switching away from day leaves IsDateChecked as it
                // was.
                if (IsDay)
                {
                    IsDateChecked = false;
                }
            }
        }
        private bool _isGTT;
        /// <summary>
        /// Not tied to IsDay: setting one does not clear the other, so code that changes validity
        /// sets both, as PopulateEntryWindow does. The request uses cmr only when IsDay is false
        /// and this is true.
        /// </summary>
        public bool IsGTT
        {
            get
            {
                return _isGTT;
            }
            set
            {
                var self = this;
                if (_isGTT == value)
                    return;
                _isGTT = value;
                self.OnPropertyChanged(ConstantsApp.def.cqn2);
            }
        }
        private bool _isReplace = false;
        /// <summary>
        /// When true, the place methods send a replace request carrying OIID instead of a new
        /// placement, and ProcessProtoMsg refreshes the alert book when the reply arrives.
        /// </summary>
        public bool IsReplace
        {
            get
            {
                return _isReplace;
            }
            set
            {
                var self = this;
                if (_isReplace == value)
                    return;
                _isReplace = value;
                self.OnPropertyChanged(ConstantsApp.def.cqk2);
            }
        }
        private string _oiid;
        /// <summary>
        /// Identifier of the alert being replaced. It is copied from the alert item and also shown
        /// as OrderNumber.
        /// </summary>
        public string OIID
        {
            get
            {
                return _oiid;
            }
            set
            {
                var self = this;
                if (string.Equals(_oiid, value, StringComparison.Ordinal))
                    return;
                _oiid = value;
                self.OnPropertyChanged(ConstantsApp.def.cql2);
            }
        }
        private bool _isPriceField = true;
        public bool IsPriceField
        {
            get
            {
                return _isPriceField;
            }
            set
            {
                var self = this;
                if (_isPriceField == value)
                    return;
                _isPriceField = value;
                self.OnPropertyChanged(ConstantsApp.def.cpi2);
            }
        }
        private bool _isDateChecked = false;
        /// <summary>
        /// When checked, ExistsMustHaveValue requires ValidityTime, and the place methods send it
        /// as a Unix time.
        /// </summary>
        public bool IsDateChecked
        {
            get
            {
                return _isDateChecked;
            }
            set
            {
                var self = this;
                if (_isDateChecked == value)
                    return;
                _isDateChecked = value;
                self.OnPropertyChanged(ConstantsApp.def.cql3);
            }
        }
        private DateTime? _validityTime;
        /// <summary>
        /// Nullable so that "no date" stays distinct from a date. Nullable.Equals treats two nulls
        /// as equal and a null compared with a value as different.
        /// </summary>
        public DateTime? ValidityTime
        {
            get
            {
                return _validityTime;
            }
            set
            {
                var self = this;
                if (Nullable.Equals(_validityTime, value))
                    return;
                _validityTime = value;
                self.OnPropertyChanged(ConstantsApp.def.clh2);
            }
        }
        private OrderBookItem _currentObItem;
        /// <summary>
        /// Order-book row that ManageTriggerOrder reads in modify mode to add the original
        /// quantity, fill and price to the margin request. ClearEntryItems clears it.
        /// </summary>
        public OrderBookItem CurrentObItem
        {
            get
            {
                return _currentObItem;
            }
            set
            {
                var self = this;
                if (object.Equals(_currentObItem, value))
                    return;
                _currentObItem = value;
                self.OnPropertyChanged(ConstantsApp.def.cqk3);
            }
        }
        private OrderBookItem _currentCNTItem;
        public OrderBookItem CurrentCNTItem
        {
            get
            {
                return _currentCNTItem;
            }
            set
            {
                var self = this;
                if (object.Equals(_currentCNTItem, value))
                    return;
                _currentCNTItem = value;
                self.OnPropertyChanged(ConstantsApp.def.ccr2);
            }
        }
        private string _accountId;
        /// <summary>
        /// Account placed into the order legs before the pro or client branch overrides it. It is
        /// set from the selected client, from the default-client preference or from the alert item.
        /// </summary>
        public string AccountId
        {
            get
            {
                return _accountId;
            }
            set
            {
                var self = this;
                if (string.Equals(_accountId, value, StringComparison.Ordinal))
                    return;
                _accountId = value;
                self.OnPropertyChanged(ConstantsApp.def.cor2);
            }
        }
        private string _exchange;
        /// <summary>
        /// Order exchange. Besides storing the value, the setter reloads every exchange-dependent
        /// list from NorenStores and selects the first entry of each. Any caller that restores a
        /// saved order type, product or duration must therefore assign them after Exchange.
        /// </summary>
        public string Exchange
        {
            get
            {
                return _exchange;
            }
            set
            {
                var self = this;
                if (string.Equals(_exchange, value, StringComparison.Ordinal))
                    return;
                // A null exchange is ignored, but string.Empty passes this check and runs the full
                // reload with an empty exchange, which is what happens when ClearEntryItems clears
                // the form.
                if (value == null)
                        return;
                try
                {
                    _exchange = value;
                    self.OnPropertyChanged(ConstantsApp.def.ghh);
                    // The third argument is false in modify mode and true otherwise, the same
                    // split EntryMode makes between its et2/et3 and et4/et0 branches.
                    if (IsModifyMode)
                    {
                        ProdList = NorenStores.userData.GetProductTypes(_exchange, UFTConstants.OrderMode.Regular, false, false, false, string.Empty);
                    }
                    else
                    {
                        ProdList = NorenStores.userData.GetProductTypes(_exchange, UFTConstants.OrderMode.Regular, true, false, false, string.Empty);
                    }
                    // A new collection is built on every change, so the OrderTypes setter always
                    // notifies. Brsg is dropped again, as in the constructor.
                    OrderTypes = new ObservableCollection<string>(NorenStores.userData.GetOrderTypes(UFTConstants.OrderMode.InitOrder, _exchange, string.Empty));
                    if (OrderTypes.Contains(ConstantsApp.def.Brsg))
                        OrderTypes.Remove(ConstantsApp.def.Brsg);
                    OrderDur = NorenStores.userData.GetOrderDurations(UFTConstants.OrderMode.Regular, _exchange, string.Empty);
                    // For Bgfw only, the duration list is fetched a second time and Brrj is
                    // removed from it before it replaces OrderDur.
                    if (_exchange == ConstantsApp.def.Bgfw)
                    {
                        var w = NorenStores.userData.GetOrderDurations(UFTConstants.OrderMode.Regular, _exchange, string.Empty);
                        w.Remove(ConstantsApp.def.Brrj);
                        OrderDur = w;
                    }
                    // Transaction types depend on both the current side and the new exchange.
                    // IsBuy's setter refreshes the same list when the side changes.
                    TransTypes = NorenStores.userData.GetTransTypes(isBuy, _exchange);
                    // Each non-empty list has its first entry selected. An empty list leaves the
                    // previous selection in place.
                    if (OrderTypes.Count > 0)
                        SelectedOrderType = OrderTypes[0];
                    if (OrderDur.Count > 0)
                        SelectedOrderDur = OrderDur[0];
                    if (ProdList.Count > 0)
                        SelectedProduct = ProdList[0];
                    // selectedTransType is the property despite its lower-case name, so this
                    // assignment raises its notification.
                    if (TransTypes.Count > 0)
                        selectedTransType = TransTypes[0];
                    // The client search is updated only when the window exists. SetPcodeList also
                    // returns without the window, but GetDealers below runs either way.
                    triggerOrderWin?.ClientSearch.SetExchange(_exchange);
                    SetPcodeList(_exchange, null, null);
                    // Dealer list for pro mode. Whenever the list has an entry, the first dealer
                    // becomes Exch_Pcode.
                    ExchPcodeList = NorenStores.entityStore.GetDealers(_exchange);
                    if (ExchPcodeList.Count > 0)
                        Exch_Pcode = ExchPcodeList[0];
                    if (triggerOrderWin != null)
                    {
                        // The choice column of all four price boxes is shown only for Bgfw and
                        // hidden for any other exchange.
                        triggerOrderWin.PriceBox.IsChoiceColumnVisible = _exchange == ConstantsApp.def.Bgfw ? true : false;
                        triggerOrderWin.TriggerPriceBox.IsChoiceColumnVisible = _exchange == ConstantsApp.def.Bgfw ? true : false;
                        triggerOrderWin.OcoPriceBox.IsChoiceColumnVisible = _exchange == ConstantsApp.def.Bgfw ? true : false;
                        triggerOrderWin.OcoTriggerPriceBox.IsChoiceColumnVisible = _exchange == ConstantsApp.def.Bgfw ? true : false;
                        // The disclosed-quantity boxes of both legs are updated for the new
                        // exchange and for the duration just selected above.
                        DataValidator.UpdateDisclosedQtyField(triggerOrderWin?.UC_EditText_DiscQty, _exchange, SelectedOrderDur, null);
                        DataValidator.UpdateDisclosedQtyField(triggerOrderWin?.UC_EditText_OcoDiscQty, _exchange, SelectedOrderDur, null);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Selects Msg as the order type only when it is one of the current OrderTypes. An unknown
        /// value or an empty list leaves SelectedOrderType unchanged, and exceptions are swallowed.
        /// </summary>
        internal override void SetOrderType(string Msg)
        {
            try
            {
                if (OrderTypes.Count > 0)
                {
                    if (OrderTypes.Contains(Msg))
                        SelectedOrderType = Msg;
                }
            }
            catch { }

        }
        /// <summary>
        /// Public backing field. Direct writes skip the notification and the TransTypes refresh
        /// done by the setter.
        /// </summary>
        public bool isBuy;
        public bool IsBuy
        {
            get
            {
                return isBuy;
            }
            set
            {
                var self = this;
                if (isBuy == value)
                    return;
                isBuy = value;
                self.OnPropertyChanged(ConstantsApp.def.ghm);
                // Uses the backing _exchange, so the list reflects the exchange last accepted by
                // the Exchange setter.
                TransTypes = NorenStores.userData.GetTransTypes(isBuy, _exchange);
                if (TransTypes.Count > 0)
                    selectedTransType = TransTypes[0];
            }
        }
        private string _price;
        public string Price
        {
            get
            {
                return _price;
            }
            set
            {
                var self = this;
                if (string.Equals(_price, value, StringComparison.Ordinal))
                    return;
                _price = value;
                self.OnPropertyChanged(ConstantsApp.def.cpt);
            }
        }
        private string _triggerPrice;
        public string TriggerPrice
        {
            get
            {
                return _triggerPrice;
            }
            set
            {
                var self = this;
                if (string.Equals(_triggerPrice, value, StringComparison.Ordinal))
                    return;
                _triggerPrice = value;
                self.OnPropertyChanged(ConstantsApp.def.clm);
            }
        }
        private string _qty;
        public string Qty
        {
            get
            {
                return _qty;
            }
            set
            {
                var self = this;
                if (string.Equals(_qty, value, StringComparison.Ordinal))
                    return;
                _qty = value;
                self.OnPropertyChanged(ConstantsApp.def.cnu);
            }
        }
        /// <summary>
        /// Starts at "0", and ClearEntryItems resets it to "0". AssignScrip resets the
        /// disclosed-quantity text boxes separately.
        /// </summary>
        private string _discQty = "0";
        public string DiscQty
        {
            get
            {
                return _discQty;
            }
            set
            {
                var self = this;
                if (string.Equals(_discQty, value, StringComparison.Ordinal))
                    return;
                _discQty = value;
                self.OnPropertyChanged(ConstantsApp.def.clr);
            }
        }
        private string _symbol;
        public string Symbol
        {
            get
            {
                return _symbol;
            }
            set
            {
                var self = this;
                if (string.Equals(_symbol, value, StringComparison.Ordinal))
                    return;
                _symbol = value;
                self.OnPropertyChanged(ConstantsApp.def.ccp2);
            }
        }
        private string _askPrice;
        public string AskPrice
        {
            get
            {
                return _askPrice;
            }
            set
            {
                var self = this;
                if (string.Equals(_askPrice, value, StringComparison.Ordinal))
                    return;
                _askPrice = value;
                self.OnPropertyChanged(ConstantsApp.def.cqp2);
            }
        }
        private string _bidPrice;
        public string BidPrice
        {
            get
            {
                return _bidPrice;
            }
            set
            {
                var self = this;
                if (string.Equals(_bidPrice, value, StringComparison.Ordinal))
                    return;
                _bidPrice = value;
                self.OnPropertyChanged(ConstantsApp.def.clp2);
            }
        }
        private bool _isAMO;
        /// <summary>
        /// Toggling AMO recomputes the title from the four combinations of AMO and side. For
        /// example, AMO on a sell gives Brnw, and a regular buy gives Brjy.
        /// </summary>
        public bool IsAMO
        {
            get
            {
                return _isAMO;
            }
            set
            {
                var self = this;
                if (_isAMO == value)
                    return;
                _isAMO = value;
                self.OnPropertyChanged(ConstantsApp.def.clo2);
                if (_isAMO)
                {
                    if (IsBuy)
                    {
                        OrderEntryTitle = ConstantsApp.def.Brnv;
                    }
                    else
                    {
                        OrderEntryTitle = ConstantsApp.def.Brnw;
                    }
                }
                else
                {
                    if (IsBuy)
                    {
                        OrderEntryTitle = ConstantsApp.def.Brjy;
                    }
                    else
                    {
                        OrderEntryTitle = ConstantsApp.def.Brjw;
                    }
                }
                // The title is pushed to the shared NorenStores.orderEntryWindowViewModel, not
                // only stored in this instance's OrderEntryTitle.
                NorenStores.orderEntryWindowViewModel.SetTitle(OrderEntryTitle);
            }
        }
        private bool _isSingleOrder;
        public bool IsSingleOrder
        {
            get
            {
                return _isSingleOrder;
            }
            set
            {
                var self = this;
                if (_isSingleOrder == value)
                    return;
                _isSingleOrder = value;
                self.OnPropertyChanged(ConstantsApp.def.cqo2);
            }
        }
        public bool isOCO;
        /// <summary>
        /// Switches between one and two legs. Turning it on sets both conditions (ccq for the first
        /// leg, ccr for the second) and both alerts to row, then disables the four combo boxes;
        /// turning it off only re-enables them. Both branches dereference triggerOrderWin, so the
        /// window must be attached first.
        /// </summary>
        public bool IsOCO
        {
            get
            {
                return isOCO;
            }
            set
            {
                var self = this;
                if (isOCO == value)
                    return;
                isOCO = value;
                self.OnPropertyChanged(ConstantsApp.def.clp);
                if (isOCO)
                {
                    SelectedCondition = ConstantsApp.def.ccq;
                    OCOSelectedCondition = ConstantsApp.def.ccr;
                    SelectAlert = ConstantsApp.def.row;
                    OcoSelectedAlert = ConstantsApp.def.row;
                    triggerOrderWin.ConditionTypeComboBox.IsEnabled = false;
                    triggerOrderWin.OcoConditionCombo.IsEnabled = false;
                    triggerOrderWin.AlertTypeComboBox.IsEnabled = false;
                    triggerOrderWin.OcoAlertCombo.IsEnabled = false;
                }
                else
                {
                    triggerOrderWin.ConditionTypeComboBox.IsEnabled = true;
                    triggerOrderWin.OcoConditionCombo.IsEnabled = true;
                    triggerOrderWin.AlertTypeComboBox.IsEnabled = true;
                    triggerOrderWin.OcoAlertCombo.IsEnabled = true;
                }
            }
        }
        private bool _allowModify = true;
        public bool AllowModify
        {
            get
            {
                return _allowModify;
            }
            set
            {
                var self = this;
                if (_allowModify == value)
                    return;
                _allowModify = value;
                self.OnPropertyChanged(ConstantsApp.def.ghn);
            }
        }
        private bool _allowCoBoModify = true;
        public bool Allow_CO_BO_Modify
        {
            get
            {
                return _allowCoBoModify;
            }
            set
            {
                var self = this;
                if (_allowCoBoModify == value)
                    return;
                _allowCoBoModify = value;
                self.OnPropertyChanged(ConstantsApp.def.clr2);
            }
        }
        private bool _allowProfitModify = true;
        public bool Allow_Profit_Modify
        {
            get
            {
                return _allowProfitModify;
            }
            set
            {
                var self = this;
                if (_allowProfitModify == value)
                    return;
                _allowProfitModify = value;
                self.OnPropertyChanged(ConstantsApp.def.clr3);
            }
        }
        private bool _allowStopLossModify = true;
        public bool Allow_StopLoss_Modify
        {
            get
            {
                return _allowStopLossModify;
            }
            set
            {
                var self = this;
                if (_allowStopLossModify == value)
                    return;
                _allowStopLossModify = value;
                self.OnPropertyChanged(ConstantsApp.def.ghh2);
            }
        }
        private bool _orderMarginEnabled = true;
        public bool OrderMarginEnabled
        {
            get
            {
                return _orderMarginEnabled;
            }
            set
            {
                var self = this;
                if (_orderMarginEnabled == value)
                    return;
                _orderMarginEnabled = value;
                self.OnPropertyChanged(ConstantsApp.def.clt);
            }
        }
        private string _orderNumber;
        public string OrderNumber
        {
            get
            {
                return _orderNumber;
            }
            set
            {
                var self = this;
                if (string.Equals(_orderNumber, value, StringComparison.Ordinal))
                    return;
                _orderNumber = value;
                self.OnPropertyChanged(ConstantsApp.def.clj);
            }
        }
        private List<string> _prodList;
        public List<string> ProdList
        {
            get
            {
                return _prodList;
            }
            set
            {
                var self = this;
                if (object.Equals(_prodList, value))
                    return;
                _prodList = value;
                self.OnPropertyChanged(ConstantsApp.def.cpk2);
            }
        }
        private string _selectedProduct;
        public string SelectedProduct
        {
            get
            {
                return _selectedProduct;
            }
            set
            {
                var self = this;
                if (string.Equals(_selectedProduct, value, StringComparison.Ordinal))
                    return;
                _selectedProduct = value;
                self.OnPropertyChanged(ConstantsApp.def.ghi);
            }
        }
        private ObservableCollection<string> _orderTypes;
        public ObservableCollection<string> OrderTypes
        {
            get
            {
                return _orderTypes;
            }
            set
            {
                var self = this;
                if (object.Equals(_orderTypes, value))
                    return;
                _orderTypes = value;
                self.OnPropertyChanged(ConstantsApp.def.ghd);
            }
        }
        private string _selectedOrderType;
        public string SelectedOrderType
        {
            get
            {
                return _selectedOrderType;
            }
            set
            {
                var self = this;
                if (string.Equals(_selectedOrderType, value, StringComparison.Ordinal))
                    return;
                _selectedOrderType = value;
                self.OnPropertyChanged(ConstantsApp.def.ghc);
            }
        }
        public List<string> orderDur;
        public List<string> OrderDur
        {
            get
            {
                return orderDur;
            }
            set
            {
                var self = this;
                // Compares the new value with the current one through the getter, which reads the
                // same orderDur field.
                if (object.Equals(OrderDur, value))
                    return;
                orderDur = value;
                self.OnPropertyChanged(ConstantsApp.def.clj2);
            }
        }
        private string _selectedOrderDur;
        public string SelectedOrderDur
        {
            get
            {
                return _selectedOrderDur;
            }
            set
            {
                var self = this;
                if (string.Equals(_selectedOrderDur, value, StringComparison.Ordinal))
                    return;
                _selectedOrderDur = value;
                self.OnPropertyChanged(ConstantsApp.def.ghb);
                // Each duration change re-evaluates the first leg's disclosed-quantity field. The
                // second leg's box is updated only by the Exchange setter.
                DataValidator.UpdateDisclosedQtyField(triggerOrderWin?.UC_EditText_DiscQty, Exchange, _selectedOrderDur, null);
            }
        }
        private List<string> _transTypes;
        public List<string> TransTypes
        {
            get
            {
                return _transTypes;
            }
            set
            {
                var self = this;
                if (object.Equals(_transTypes, value))
                    return;
                _transTypes = value;
                self.OnPropertyChanged(ConstantsApp.def.clj3);
            }
        }
        private string _selectedTransType;
        /// <summary>
        /// Side used when Exchange equals Bgfm: GetSideValue returns it unchanged, and
        /// ManageTriggerOrder converts it with GetLibTransType. Other exchanges take the side from
        /// IsBuy.
        /// </summary>
        public string selectedTransType
        {
            get
            {
                return _selectedTransType;
            }
            set
            {
                var self = this;
                if (string.Equals(_selectedTransType, value, StringComparison.Ordinal))
                    return;
                _selectedTransType = value;
                self.OnPropertyChanged(ConstantsApp.def.ccl2);
            }
        }
        /// <summary>
        /// Returns a new list built with ToList on every read, so changing the returned list does
        /// not change the user data.
        /// </summary>
        public List<string> EnabledExch
        {
            get
            {
                return NorenStores.userData.UserExchs.ToList();
            }
        }
        private bool _isBluMode;
        public bool IsBluMode
        {
            get
            {
                return _isBluMode;
            }
            set
            {
                var self = this;
                if (_isBluMode == value)
                    return;
                _isBluMode = value;
                self.OnPropertyChanged(ConstantsApp.def.ccp);
            }
        }
        private bool _remarkEnabled = true;
        public bool RemarkEnabled
        {
            get
            {
                return _remarkEnabled;
            }
            set
            {
                var self = this;
                if (_remarkEnabled == value)
                    return;
                _remarkEnabled = value;
                self.OnPropertyChanged(ConstantsApp.def.cqo3);
            }
        }
        private bool _isBluModifyMode = false;
        public bool IsBluModifyMode
        {
            get
            {
                return _isBluModifyMode;
            }
            set
            {
                var self = this;
                if (_isBluModifyMode == value)
                    return;
                _isBluModifyMode = value;
                self.OnPropertyChanged(ConstantsApp.def.ccm);
            }
        }
        private ScripAlItems _currentScripAlItem;
        /// <summary>
        /// Alert item last loaded by PopulateEntryWindow. In modify mode, ExistsMustHaveValue
        /// compares its ValidityTime with the edited one.
        /// </summary>
        public ScripAlItems currentScripAlItem
        {
            get
            {
                return _currentScripAlItem;
            }
            set
            {
                var self = this;
                if (object.Equals(_currentScripAlItem, value))
                    return;
                _currentScripAlItem = value;
                self.OnPropertyChanged(ConstantsApp.def.cqk4);
            }
        }
        private RelayCommand _cmdDefaultBtn;
        public RelayCommand cmdDefaultBtn
        {
            get
            {
                return _cmdDefaultBtn;
            }
            set
            {
                var self = this;
                if (object.Equals(_cmdDefaultBtn, value))
                    return;
                _cmdDefaultBtn = value;
                self.OnPropertyChanged(ConstantsApp.def.cls2);
            }
        }
        private bool _showDefaultBtn = true;
        /// <summary>
        /// Hidden while the window stays open after a submission. ResetOrderWindow shows it again,
        /// and it is also shown when the window closes on placement.
        /// </summary>
        public bool bShowDefaultBtn
        {
            get
            {
                return _showDefaultBtn;
            }
            set
            {
                var self = this;
                if (_showDefaultBtn == value)
                    return;
                _showDefaultBtn = value;
                self.OnPropertyChanged(ConstantsApp.def.clm2);
            }
        }
        private string _expLeg1 = string.Empty;
        /// <summary>
        /// Expiry of the first spread leg, filled only when the scrip or the order type is Brsg.
        /// AMOValues clears it for non-equity, and ClearEntryItems clears it too.
        /// </summary>
        public string expLeg1
        {
            get
            {
                return _expLeg1;
            }
            set
            {
                var self = this;
                if (string.Equals(_expLeg1, value, StringComparison.Ordinal))
                    return;
                _expLeg1 = value;
                self.OnPropertyChanged(ConstantsApp.def.cof2);
            }
        }
        private string _expLeg2 = string.Empty;
        public string expLeg2
        {
            get
            {
                return _expLeg2;
            }
            set
            {
                var self = this;
                if (string.Equals(_expLeg2, value, StringComparison.Ordinal))
                    return;
                _expLeg2 = value;
                self.OnPropertyChanged(ConstantsApp.def.cof3);
            }
        }
        private bool _isCli = true;
        /// <summary>
        /// IsCli and IsPro are separate flags, and no setter keeps them exclusive; ClearEntryItems
        /// and the window's radio buttons set them together. ValidateBasic checks the client search
        /// while IsCli is true and requires Exch_Pcode while IsPro is true.
        /// </summary>
        public bool IsCli
        {
            get
            {
                return _isCli;
            }
            set
            {
                var self = this;
                if (_isCli == value)
                    return;
                _isCli = value;
                self.OnPropertyChanged(ConstantsApp.def.ck2);
            }
        }
        private bool _isPro = false;
        public bool IsPro
        {
            get
            {
                return _isPro;
            }
            set
            {
                var self = this;
                if (_isPro == value)
                    return;
                _isPro = value;
                self.OnPropertyChanged(ConstantsApp.def.j3);
            }
        }
        private ObservableCollection<string> _srcCustFirm;
        /// <summary>
        /// Participant choices for client mode. SetPcodeList rebuilds this list from the entity
        /// store.
        /// </summary>
        public ObservableCollection<string> srcCustFirm
        {
            get
            {
                return _srcCustFirm;
            }
            set
            {
                var self = this;
                if (object.Equals(_srcCustFirm, value))
                    return;
                _srcCustFirm = value;
                self.OnPropertyChanged(ConstantsApp.def.g);
            }
        }
        private string _selectedPcode = string.Empty;
        /// <summary>
        /// Participant choice in client mode. The place methods send Brnh as Brnh and Brmx as Bgsb;
        /// any other value makes them look up the account's dealer instead.
        /// </summary>
        public string selectedPcode
        {
            get
            {
                return _selectedPcode;
            }
            set
            {
                var self = this;
                if (string.Equals(_selectedPcode, value, StringComparison.Ordinal))
                    return;
                _selectedPcode = value;
                self.OnPropertyChanged(ConstantsApp.def.f);
            }
        }
        private ObservableCollection<string> _exchPcodeList = null;
        /// <summary>
        /// Dealer accounts for pro mode, reloaded by the Exchange setter.
        /// </summary>
        public ObservableCollection<string> ExchPcodeList
        {
            get
            {
                return _exchPcodeList;
            }
            set
            {
                var self = this;
                if (object.Equals(_exchPcodeList, value))
                    return;
                _exchPcodeList = value;
                self.OnPropertyChanged(ConstantsApp.def.e);
            }
        }
        private string _exchPcode = string.Empty;
        /// <summary>
        /// Account used in pro mode. When non-empty, it replaces AccountId in the margin and place
        /// requests.
        /// </summary>
        public string Exch_Pcode
        {
            get
            {
                return _exchPcode;
            }
            set
            {
                var self = this;
                if (string.Equals(_exchPcode, value, StringComparison.Ordinal))
                    return;
                _exchPcode = value;
                self.OnPropertyChanged(ConstantsApp.def.j4);
            }
        }
        private string _ocoSelectedOrderType;
        public string OcoSelectedOrderType
        {
            get
            {
                return _ocoSelectedOrderType;
            }
            set
            {
                var self = this;
                if (string.Equals(_ocoSelectedOrderType, value, StringComparison.Ordinal))
                    return;
                _ocoSelectedOrderType = value;
                self.OnPropertyChanged(ConstantsApp.def.i);
            }
        }
        private string _ocoQty;
        public string OcoQty
        {
            get
            {
                return _ocoQty;
            }
            set
            {
                var self = this;
                if (string.Equals(_ocoQty, value, StringComparison.Ordinal))
                    return;
                _ocoQty = value;
                self.OnPropertyChanged(ConstantsApp.def.h);
            }
        }
        private string _ocoPrice;
        public string OcoPrice
        {
            get
            {
                return _ocoPrice;
            }
            set
            {
                var self = this;
                if (string.Equals(_ocoPrice, value, StringComparison.Ordinal))
                    return;
                _ocoPrice = value;
                self.OnPropertyChanged(ConstantsApp.def.g3);
            }
        }
        private string _ocoTriggerPrice;
        public string OcoTriggerPrice
        {
            get
            {
                return _ocoTriggerPrice;
            }
            set
            {
                var self = this;
                if (string.Equals(_ocoTriggerPrice, value, StringComparison.Ordinal))
                    return;
                _ocoTriggerPrice = value;
                self.OnPropertyChanged(ConstantsApp.def.f3);
            }
        }
        private string _ocoDiscQty;
        public string OcoDiscQty
        {
            get
            {
                return _ocoDiscQty;
            }
            set
            {
                var self = this;
                if (string.Equals(_ocoDiscQty, value, StringComparison.Ordinal))
                    return;
                _ocoDiscQty = value;
                self.OnPropertyChanged(ConstantsApp.def.ccq2);
            }
        }
        private ICommand _cmdClickOEOrderMargin;
        public ICommand cmdClickOEOrderMargin
        {
            get
            {
                return _cmdClickOEOrderMargin;
            }
            set
            {
                var self = this;
                if (object.Equals(_cmdClickOEOrderMargin, value))
                    return;
                _cmdClickOEOrderMargin = value;
                self.OnPropertyChanged(ConstantsApp.def.ccm2);
            }
        }
        /// <summary>
        /// Starts with the buy colour; EntryMode switches it between the buy and sell colours.
        /// </summary>
        private Brush _oeColor = UFTConstants.BuyColor;
        public Brush OE_Color
        {
            get
            {
                return _oeColor;
            }
            set
            {
                var self = this;
                if (object.Equals(_oeColor, value))
                    return;
                _oeColor = value;
                self.OnPropertyChanged(ConstantsApp.def.clh3);
            }
        }
        private string _placeBtnText = ConstantsApp.def.Brmv;
        public string PlaceBtnText
        {
            get
            {
                return _placeBtnText;
            }
            set
            {
                var self = this;
                if (string.Equals(_placeBtnText, value, StringComparison.Ordinal))
                    return;
                _placeBtnText = value;
                self.OnPropertyChanged(ConstantsApp.def.r3);
            }
        }
        private bool _isModifyMode;
        /// <summary>
        /// Set by EntryMode: true for et2 and et3 unless IsCntModifyMode is also set. It selects
        /// the product-list variant, the extra margin-request fields and the date blackout range.
        /// </summary>
        public override bool IsModifyMode
        {
            get
            {
                return _isModifyMode;
            }
            set
            {
                var self = this;
                if (_isModifyMode == value)
                    return;
                _isModifyMode = value;
                self.OnPropertyChanged(ConstantsApp.def.cne);
            }
        }
        private bool _isCntModifyMode;
        public bool IsCntModifyMode
        {
            get
            {
                return _isCntModifyMode;
            }
            set
            {
                var self = this;
                if (_isCntModifyMode == value)
                    return;
                _isCntModifyMode = value;
                self.OnPropertyChanged(ConstantsApp.def.cct2);
            }
        }
        private string _orderEntryTitle = ConstantsApp.def.Brxa;
        /// <summary>
        /// Title shown on the window. EntryMode and IsAMO overwrite it, and the modify titles
        /// append OrderNumber.
        /// </summary>
        public override string OrderEntryTitle
        {
            get
            {
                return _orderEntryTitle;
            }
            set
            {
                var self = this;
                if (string.Equals(_orderEntryTitle, value, StringComparison.Ordinal))
                    return;
                _orderEntryTitle = value;
                self.OnPropertyChanged(ConstantsApp.def.cqe);
            }
        }
        private string _accountIdName = null;
        public string AccountIdName
        {
            get
            {
                return _accountIdName;
            }
            set
            {
                var self = this;
                if (string.Equals(_accountIdName, value, StringComparison.Ordinal))
                    return;
                _accountIdName = value;
                self.OnPropertyChanged(ConstantsApp.def.cct3);
            }
        }
        private string _auctionNumber;
        public string auctionNumber
        {
            get
            {
                return _auctionNumber;
            }
            set
            {
                var self = this;
                if (string.Equals(_auctionNumber, value, StringComparison.Ordinal))
                    return;
                _auctionNumber = value;
                self.OnPropertyChanged(ConstantsApp.def.ck3);
            }
        }
        private bool _showAucNum = false;
        public bool showAucNum
        {
            get
            {
                return _showAucNum;
            }
            set
            {
                var self = this;
                if (_showAucNum == value)
                    return;
                _showAucNum = value;
                self.OnPropertyChanged(ConstantsApp.def.cm3);
            }
        }
        /// <summary>
        /// Remarks of the last new placement. They are restored into the remarks box when
        /// OrdersStore.KeepLastRemarks is set; replacements do not update them.
        /// </summary>
        private string _lastRemarks;
        /// <summary>
        /// Callback for a change of scrip selection; the constructor points it at OnScripSelected.
        /// </summary>
        public Action OnScripChanged = null;
        private string _remarksText;
        public string RemarksText
        {
            get
            {
                return _remarksText;
            }
            set
            {
                var self = this;
                if (string.Equals(_remarksText, value, StringComparison.Ordinal))
                    return;
                _remarksText = value;
                self.OnPropertyChanged(ConstantsApp.def.ck4);
            }
        }
        private string _token;
        public string Token
        {
            get
            {
                return _token;
            }
            set
            {
                var self = this;
                if (string.Equals(_token, value, StringComparison.Ordinal))
                    return;
                _token = value;
                self.OnPropertyChanged(ConstantsApp.def.er3);
            }
        }
        /// <summary>
        /// Captured once, by the field initializer, when the instance is created. A later change of
        /// NorenStores.orderEntryViewModel does not reach this field, and ManageTriggerOrder sends
        /// margin checks through it.
        /// </summary>
        private OrderEntryWindowViewModel _orderEntryViewModel = NorenStores.orderEntryViewModel;
        /// <summary>
        /// Resets the form for a fresh entry: alert defaults first, then order fields, scrip,
        /// account, remarks and flags. clearAvailableFunds decides between two resets: clearing the
        /// client/pro radio buttons and the dealer combo through UFT_Helper, or setting client mode
        /// back with no participant.
        /// </summary>
        public void ClearEntryItems(bool clearAvailableFunds)
        {
            // Runs first, so the alert, condition, values and date are reset before the order
            // fields. It also sets the remarks box, which is set again below.
            DefaultWinFillBasicFields();

            DiscQty = "0";
            TriggerPrice = String.Empty;
            OcoTriggerPrice = String.Empty;
            CurrentObItem = null;
            expLeg1 = String.Empty;
            expLeg2 = String.Empty;
            // An empty exchange still passes the setter's null check, so every exchange list is
            // reloaded for an empty exchange before the first entries are selected below.
            Exchange = String.Empty;
            Token = string.Empty;
            // Clears the scrip search; CurrentScrip itself is not reset here.
            triggerOrderWin.ScripSearch.ResetWatchScrip();
            // The disclosed-quantity box leaves the tab order when the market-watch keyboard
            // setting is on.
            triggerOrderWin.UC_EditText_DiscQty.IsTabStop = UFT_Helper.IsMarketWatchKeyBoardSettingEnable() ? false : true;
            try
            {
                if (ProdList.Count > 0)
                {
                    SelectedProduct = ProdList[0];
                }
                if (OrderDur.Count > 0)
                {
                    SelectedOrderDur = OrderDur[0];
                }
                if (NorenStores.entityStore != null)
                {
                    string accid = NorenStores.entityStore.GetSelectedClientId();
                    // With the reset-account setting on, a selected client id that no longer
                    // exists empties AccountId and resets the client search. In every other case
                    // the selected client id is used, even when it is empty.
                    if (UFT_Helper.IsResetAccountOnOE() && !NorenStores.entityStore.ClientIdExist(accid))
                    {
                        AccountId = string.Empty;
                        triggerOrderWin.ClientSearch.ResetToDefault();
                    }
                    else
                    {
                        AccountId = accid;
                    }
                }

                triggerOrderWin.RemarksEdit.Text = string.Empty;
                // The remarks are cleared, then replaced with the last placed remarks when
                // KeepLastRemarks is set.
                if (OrdersStore.KeepLastRemarks)
                {
                    triggerOrderWin.RemarksEdit.Text = _lastRemarks;
                }
                OrderNumber = string.Empty;
                IsReplace = false;
                IsAMO = false;
                // Clearing IsOCO re-enables the condition and alert combo boxes.
                IsOCO = false;
                Allow_CO_BO_Modify = true;
                Allow_Profit_Modify = true;
                Allow_StopLoss_Modify = true;
                bShowDefaultBtn = true;
                showAucNum = false;
                auctionNumber = null;
                if (clearAvailableFunds)
                {
                    UFT_Helper.ClearComboboxValue(triggerOrderWin.ClientRadioButton, triggerOrderWin.ProRadioButton, triggerOrderWin.ExchPcodeCombo);
                }
                else
                {
                    IsCli = true;
                    IsPro = false;
                    selectedPcode = string.Empty;
                }

            }
            catch { }
        }
        /// <summary>
        /// Fills the form from a market-watch scrip for a new entry. resetFund also sets the side:
        /// true takes the ask price and enters et4 (buy), false takes the bid and enters et0
        /// (sell). Always returns true.
        /// </summary>
        public bool PopulateEntryWindow(MarketWatchItem mwitem, bool resetFund)
        {
            // Clearing first forces the Exchange setter to run even when the scrip is on the
            // current exchange, so the lists and selections are always reloaded.
            Exchange = string.Empty;
            Exchange = mwitem.Exchange;
            Symbol = mwitem.Trading_Symbol;
            // Ask and bid come from the first depth level and are converted with the scrip's
            // PreciPoints.
            AskPrice = UFT_Helper.GetPriceAsDouble(mwitem.AskPrice1, mwitem.ScripInfo.PreciPoints).ToString();
            BidPrice = UFT_Helper.GetPriceAsDouble(mwitem.BidPrice1, mwitem.ScripInfo.PreciPoints).ToString();
            Price = resetFund ? AskPrice : BidPrice;
            OcoPrice = resetFund ? AskPrice : BidPrice;
            auctionNumber = mwitem.AuctionNum.ToString();
            // showAucNum must be set before EntryMode, because the et0 branch reads it for the
            // scrip-search flag and for the title.
            showAucNum = mwitem.bIsAuScrip;
            // AssignScrip sets Token and configures the edit boxes. EntryMode below passes that
            // Token to the scrip search, so this call must come first.
            AssignScrip(mwitem);
            IsBluMode = false;
            if (string.IsNullOrEmpty(Price))
            {
                Price = "0";
            }
            // A scrip whose OptionType is Brsg forces the Brsg order type, even though Brsg is not
            // in OrderTypes, and fetches the expiries of both legs.
            if (mwitem.ScripInfo.OptionType == ConstantsApp.def.Brsg)
            {
                SelectedOrderType = ConstantsApp.def.Brsg;
                expLeg1 = ScripsStore.GetExpiryDate(mwitem.Exchange, mwitem.ScripInfo.SpreadTradingSymbolLeg1);
                expLeg2 = ScripsStore.GetExpiryDate(mwitem.Exchange, mwitem.ScripInfo.SpreadTradingSymbolLeg2);
            }
            else
            {
                if (OrderTypes.Count > 0)
                {
                    SelectedOrderType = OrderTypes[0];
                    // Otherwise both legs start on the first order type. OcoSelectedOrderType is
                    // left as it was on the Brsg path.
                    OcoSelectedOrderType = OrderTypes[0];
                }
            }
            if (resetFund)
            {
                EntryMode(UFTConstants.xf.et4);
            }
            else
            {
                EntryMode(UFTConstants.xf.et0);
            }
            // For cqw and clq2 the price is set to "0", the same value ValidateBasic writes into
            // the price box for those types.
            if (SelectedOrderType == ConstantsApp.def.cqw || SelectedOrderType == ConstantsApp.def.clq2)
            {
                Price = "0";
            }
            if (OcoSelectedOrderType == ConstantsApp.def.cqw || OcoSelectedOrderType == ConstantsApp.def.clq2)
            {
                OcoPrice = "0";
            }
            // Rebuilds the date-picker blackout only if the modify flag differs from the one used
            // on the previous call.
            DateValidate(triggerOrderWin.ValidTillDatePicker, IsModifyMode);
            // The default account is looked up after EntryMode has set the side, so GetSideValue
            // reflects the buy or sell chosen above.
            AccountId = NorenStores.entityStore.GetDefCliIdPref(Exchange, GetSideValue());
            triggerOrderWin.ClientSearch.SetAccount(AccountId, true, Exchange);
            SetPcodeList(Exchange, AccountId, null);
            triggerOrderWin.UC_EditText_DiscQty.Text = "0";
            triggerOrderWin.QuantityBox.Focus();
            return true;
        }
        /// <summary>
        /// Loads an existing alert for replacement. Order fields, alert and condition, the OCO leg,
        /// validity and account are copied from AlItm; IsReplace is set so that submission replaces
        /// OIID; EntryMode enters et2 (resetFund true, buy) or et3 (sell). Always returns true.
        /// </summary>
        public bool PopulateEntryWindow(ScripAlItems AlItm, bool resetFund, double defMw)
        {
            currentScripAlItem = AlItm;
            // Cleared first. AssignScrip then stores mwitem1 and, only when it has ScripInfo,
            // configures the edit boxes and copies Token, Exchange and Symbol.
            CurrentScrip = null;
            AssignScrip(AlItm.mwitem1);
            OIID = AlItm.OiId;
            SAExchange = AlItm.Exchange;
            SAToken = AlItm.Token;
            // The placing exchange is assigned before order type, product and duration, because
            // its setter resets those selections to the first entries of the new lists.
            Exchange = AlItm.PlaceExchange;
            SelectedOrderType = AlItm.PriceType;
            Symbol = AlItm.PlaceSymbol;
            Qty = AlItm.Qty.ToString();
            Price = AlItm.Price.ToString();
            AccountId = AlItm.AccId;
            SelectedProduct = AlItm.Product;
            OrderNumber = OIID;
            // Maps the stored alert name back to a UI name; for example, a stored cpz2 or cpx both
            // become cct. The condition is restored separately below.
            SelectAlert = getAlert_tostring(AlItm.AlertName);
            SelectedOrderDur = AlItm.OrdDuration;
            // Only the cmr validity marks GTT; any other value is treated as day.
            if (AlItm.Validity == ConstantsApp.def.cmr)
            {
                IsGTT = true;
                IsDay = false;
            }
            else
            {
                IsGTT = false;
                IsDay = true;
            }
            // Cleared first, so the setter re-enables the combo boxes and a later IsOCO = true
            // applies its fixed selections again.
            IsOCO = false;
            // Condition1 containing cqg2 restores ccq, the reverse of getAlert, which builds cqg2
            // names from ccq. Anything else restores ccr.
            if (AlItm.Condition1.Contains(ConstantsApp.def.cqg2))
            {
                SelectedCondition = ConstantsApp.def.ccq;
            }
            else
            {
                SelectedCondition = ConstantsApp.def.ccr;
            }
            // Marks the form as a replacement, so PlaceTriggerOrder or PerFormOCOOrder send OIID
            // with a replace request.
            IsReplace = true;
            AskPrice = Price;
            BidPrice = Price;
            TriggerPrice = AlItm.TriggerPrice.ToString();
            DiscQty = AlItm.DiscQty.ToString();
            // For OCO alerts the IsOCO setter first fixes the conditions and alerts. The lines
            // below then load the second leg and set SelectAlert again through getAlert, which
            // yields row only for cps3 and an empty string otherwise.
            if (AlItm.IsOCOOrder)
            {
                IsOCO = true;
                OcoSelectedOrderType = AlItm.PriceType2;
                OcoQty = AlItm.Qty2.ToString();
                OcoPrice = AlItm.Price2.ToString();
                OcoTriggerPrice = AlItm.TriggerPrice2.ToString();
                OcoDiscQty = AlItm.DiscQty2.ToString();
                OCOValue = AlItm.TriggerValueLeg2;
                OCOSelectedCondition = ConstantsApp.def.ccr;
                SelectAlert = getAlert(AlItm.AlertName);
                OcoSelectedAlert = SelectAlert;
            }
            Value = AlItm.TriggerValue;
            // CurrentScrip was set by AssignScrip above. A spread scrip replaces the order type
            // loaded from the alert with Brsg.
            if (CurrentScrip != null && CurrentScrip.ScripInfo.OptionType == ConstantsApp.def.Brsg)
            {
                SelectedOrderType = ConstantsApp.def.Brsg;
                expLeg1 = ScripsStore.GetExpiryDate(CurrentScrip.Exchange, CurrentScrip.ScripInfo.SpreadTradingSymbolLeg1);
                expLeg2 = ScripsStore.GetExpiryDate(CurrentScrip.Exchange, CurrentScrip.ScripInfo.SpreadTradingSymbolLeg2);
            }
            PlaceBtnText = ConstantsApp.def.Brjv;
            if (null != triggerOrderWin)
                triggerOrderWin.ScripSearch.SetScrip(Exchange, Token, true);
            OrderEntryTitle = ConstantsApp.def.cwg2 + OIID;
            // EntryMode overwrites OrderEntryTitle with its own modify title plus OrderNumber,
            // which equals OIID here.
            EntryMode(resetFund ? UFTConstants.xf.et2 : UFTConstants.xf.et3);
            // IsModifyMode is true at this point unless IsCntModifyMode is set, so today stays
            // selectable in the date picker.
            DateValidate(triggerOrderWin.ValidTillDatePicker, IsModifyMode);
            // A stored time is reused only for GTT alerts; a day alert, or a GTT alert without a
            // time, clears ValidityTime.
            if (AlItm.ValidityTime != null && IsGTT)
            {
                IsDateChecked = true;
                ValidityTime = AlItm.ValidityTime;
            }
            else
            {
                ValidityTime = null;
            }
            // Alerts with CustFirm Bgrf restore the client account and participant. Bgsb maps back
            // to Brmx, the reverse of what the place methods send, and any other participant is
            // replaced by the account's dealer from the entity store. Other alerts switch to pro
            // and put AccId into Exch_Pcode.
            if (AlItm.CustFirm == ConstantsApp.def.Bgrf)
            {
                triggerOrderWin.ClientSearch.SetAccount(AlItm.AccId, false, Exchange);
                triggerOrderWin.ClientRadioButton.IsChecked = true;
                if (AlItm.PatricId == ConstantsApp.def.Brnh)
                {
                    selectedPcode = ConstantsApp.def.Brnh;
                }
                else if (AlItm.PatricId == ConstantsApp.def.Bgsb)
                {
                    selectedPcode = ConstantsApp.def.Brmx;
                }
                else
                {
                    selectedPcode = NorenStores.entityStore.GetDealer(Exchange, AlItm.AccId);
                }
            }
            else
            {
                triggerOrderWin.ProRadioButton.IsChecked = true;
                Exch_Pcode = AlItm.AccId;
            }
            RemarksText = AlItm.Remarks;
            triggerOrderWin.QuantityBox.Focus();
            return true;
        }
        /// <summary>
        /// Rebuilds srcCustFirm for an exchange and account, then chooses selectedPcode. A null
        /// accId means the client search's selected id is used. A given parcID is mapped Brnh to
        /// Brnh and Bgsb to Brmx, and any other value is kept as is.
        /// </summary>
        void SetPcodeList(string exch, string accId, string parcID)
        {
            // Needs the window's client search, so the method does nothing before
            // AuthenticateTriggerOrderWindow.
            if (triggerOrderWin == null)
            {
                return;
            }

            if (accId == null)
            {
                srcCustFirm = NorenStores.entityStore.GetClientDealerList(exch, triggerOrderWin.ClientSearch.__getSelectedViewId());
            }
            else
            {
                srcCustFirm = NorenStores.entityStore.GetClientDealerList(exch, accId);
            }

            if (parcID == null)
            {
                // With no parcID, the DefaultPcodeKey setting decides, and a missing setting reads
                // as 0. A value of 2 picks Brnh when the list contains cmk2, and 3 picks Brmx when
                // it contains clm3. Any other case, including 0, takes the first list entry, so
                // the list must have at least one entry here.
                int SI1lr = NorenStores.settingsStore.GetValue(UFTConstants.DefaultPcodeKey, 0);
                if (SI1lr == 2 && srcCustFirm.Contains(ConstantsApp.def.cmk2))
                {
                    selectedPcode = ConstantsApp.def.Brnh;
                }
                else if (SI1lr == 3 && srcCustFirm.Contains(ConstantsApp.def.clm3))
                {
                    selectedPcode = ConstantsApp.def.Brmx;
                }
                else
                {
                    selectedPcode = srcCustFirm[0];
                }
            }
            else
            {
                if (parcID == ConstantsApp.def.Brnh)
                {
                    selectedPcode = ConstantsApp.def.Brnh;
                }
                else if (parcID == ConstantsApp.def.Bgsb)
                {
                    selectedPcode = ConstantsApp.def.Brmx;
                }
                else
                {
                    selectedPcode = parcID;
                }
            }
        }
        /// <summary>
        /// Turns a stored OCO alert name back into a UI name: cps3 becomes row, and anything else
        /// an empty string. getOcoAlert produces cps3 in the other direction.
        /// </summary>
        public string getAlert(string name)
        {
            if (name == ConstantsApp.def.cps3)
            {
                return ConstantsApp.def.row;
            }
            return string.Empty;
        }
        /// <summary>
        /// Reverse of getAlert(name, condition): both condition variants of an alert map to the
        /// same UI name, so, for example, Bglb and Brrr both return Brrt. The condition is lost
        /// here; PopulateEntryWindow restores it from Condition1. An unknown name returns an empty
        /// string, which ExistsMustHaveValue then rejects.
        /// </summary>
        public string getAlert_tostring(string name)
        {
            if (name == ConstantsApp.def.cps || name == ConstantsApp.def.cps2)
            {
                return ConstantsApp.def.row;
            }
            if (name == ConstantsApp.def.cpz2 || name == ConstantsApp.def.cpx)
            {
                return ConstantsApp.def.cct;
            }
            if (name == ConstantsApp.def.Bglb || name == ConstantsApp.def.Brrr)
            {
                return ConstantsApp.def.Brrt;
            }
            if (name == ConstantsApp.def.Bgla || name == ConstantsApp.def.Brrq)
            {
                return ConstantsApp.def.Brrs;
            }
            if (name == ConstantsApp.def.Bglc || name == ConstantsApp.def.cpw2)
            {
                return ConstantsApp.def.cck;
            }
            if (name == ConstantsApp.def.Bgkx)
            {
                return ConstantsApp.def.cpw;
            }
            if (name == ConstantsApp.def.Bgky)
            {
                return ConstantsApp.def.ccn;
            }
            if (name == ConstantsApp.def.Bglg)
            {
                return ConstantsApp.def.Brly;
            }
            return string.Empty;
        }
        /// <summary>
        /// Puts the form into one of four modes. et4 and et0 are new-entry modes for buy and sell:
        /// modify flags cleared, remarks editable, account taken from AccountId. et2 and et3 are
        /// modify modes for buy and sell: IsModifyMode set, remarks and modification locked,
        /// account search cleared, title ending in OrderNumber. Any other value changes nothing.
        /// </summary>
        public void EntryMode(UFTConstants.xf tradeMode)
        {
            switch (tradeMode)
            {
                case UFTConstants.xf.et4:
                    {
                        // New-entry modes load the product list with true as the third argument;
                        // both modify branches pass false.
                        ProdList = NorenStores.userData.GetProductTypes(_exchange, UFTConstants.OrderMode.Regular, true, false, false, string.Empty);
                        OE_Color = UFTConstants.BuyColor;
                        PlaceBtnText = ConstantsApp.def.Brmv;
                        // IsBuy's setter refreshes TransTypes and selects the first entry.
                        IsBuy = true;
                        IsModifyMode = false;
                        IsBluModifyMode = false;
                        IsReplace = false;
                        showAucNum = false;
                        IsCntModifyMode = false;
                        RemarkEnabled = true;
                        if (triggerOrderWin != null)
                        {
                            triggerOrderWin.ScripSearch.SetScrip(Exchange, Token, true);
                            triggerOrderWin.ClientSearch.SetAccount(AccountId, true, Exchange);
                            SetPcodeList(Exchange, AccountId, null);
                        }

                        AllowModify = true;
                        // The title depends on the value IsAMO has when the mode is entered.
                        if (IsAMO)
                        {
                            OrderEntryTitle = ConstantsApp.def.Brqr;
                        }
                        else
                        {
                            OrderEntryTitle = ConstantsApp.def.Brqk;
                        }

                        break;
                    }
                // et0 mirrors et4 for a sell: sell colour, text Brms and IsBuy false.
                case UFTConstants.xf.et0:
                    {
                        ProdList = NorenStores.userData.GetProductTypes(_exchange, UFTConstants.OrderMode.Regular, true, false, false, string.Empty);
                        OE_Color = UFTConstants.SellColor;
                        PlaceBtnText = ConstantsApp.def.Brms;
                        IsBuy = false;
                        IsModifyMode = false;
                        IsBluModifyMode = false;
                        IsReplace = false;
                        IsCntModifyMode = false;
                        RemarkEnabled = true;
                        if (triggerOrderWin != null)
                        {
                            // Unlike et4, this branch keeps showAucNum, passes its negation to the
                            // scrip search, and picks the cqa title for auction scrips.
                            triggerOrderWin.ScripSearch.SetScrip(Exchange, Token, !showAucNum);
                            triggerOrderWin.ClientSearch.SetAccount(AccountId, true, Exchange);
                            SetPcodeList(Exchange, AccountId, null);
                        }

                        AllowModify = true;
                        if (IsAMO)
                        {
                            OrderEntryTitle = ConstantsApp.def.Brnw;
                        }
                        else if (showAucNum)
                        {
                            OrderEntryTitle = ConstantsApp.def.cqa;
                        }
                        else
                        {
                            OrderEntryTitle = ConstantsApp.def.Brke;
                        }

                        break;
                    }
                // et2 is the buy modify mode; et3 below matches it except for the sell colour,
                // IsBuy false and its own titles.
                case UFTConstants.xf.et2:
                    {
                        ProdList = NorenStores.userData.GetProductTypes(_exchange, UFTConstants.OrderMode.Regular, false, false, false, string.Empty);
                        OE_Color = UFTConstants.BuyColor;
                        PlaceBtnText = ConstantsApp.def.Brjv;
                        IsBuy = true;
                        IsModifyMode = true;
                        showAucNum = false;
                        RemarkEnabled = false;
                        if (triggerOrderWin != null)
                        {
                            // Modify modes clear the client search and pass string.Empty, not
                            // null, to SetPcodeList, so the participant list is requested for an
                            // empty account rather than for the selected one.
                            triggerOrderWin.ClientSearch.SetAccount(string.Empty, false, Exchange);
                            triggerOrderWin.ScripSearch.SetScrip(Exchange, Token, false);
                            SetPcodeList(Exchange, string.Empty, null);
                        }

                        AllowModify = false;
                        if (IsAMO)
                        {
                            OrderEntryTitle = ConstantsApp.def.Brqj + OrderNumber;
                        }
                        else
                        {
                            OrderEntryTitle = ConstantsApp.def.Brqp + OrderNumber;
                        }

                        // When IsCntModifyMode is already set, IsModifyMode is turned off again
                        // right after being set above, so observers see both changes.
                        if (IsCntModifyMode)
                        {
                            IsModifyMode = false;
                        }

                        break;
                    }

                case UFTConstants.xf.et3:
                    {
                        ProdList = NorenStores.userData.GetProductTypes(_exchange, UFTConstants.OrderMode.Regular, false, false, false, string.Empty);
                        OE_Color = UFTConstants.SellColor;
                        PlaceBtnText = ConstantsApp.def.Brjv;
                        IsBuy = false;
                        IsModifyMode = true;
                        showAucNum = false;
                        RemarkEnabled = false;
                        if (triggerOrderWin != null)
                        {
                            triggerOrderWin.ClientSearch.SetAccount(string.Empty, false, Exchange);
                            triggerOrderWin.ScripSearch.SetScrip(Exchange, Token, false);
                            SetPcodeList(Exchange, string.Empty, null);
                        }

                        AllowModify = false;
                        if (IsAMO)
                        {
                            OrderEntryTitle = ConstantsApp.def.Brqn + OrderNumber;
                        }
                        else
                        {
                            OrderEntryTitle = ConstantsApp.def.Brof + OrderNumber;
                        }

                        if (IsCntModifyMode)
                        {
                            IsModifyMode = false;
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Limits the date picker to business days from today through 365 days ahead. In modify
        /// mode (iblu true) everything up to yesterday is blacked out, so today stays selectable;
        /// for a new entry today is blacked out too. Every Saturday and Sunday in the window and
        /// every day after today plus 365 are blacked out as well. Exceptions are swallowed.
        /// </summary>
        void DateValidate(DatePicker cmbValidUpto, bool iblu)
        {
            try
            {
                // _blackoutForModify holds the last mode. The first call always rebuilds, because
                // null never equals a bool; later calls rebuild only when the mode changes.
                if (_blackoutForModify == iblu)
                {
                    return;
                }
                _blackoutForModify = iblu;
                cmbValidUpto.BlackoutDates.Clear();
                DateTime date1 = DateTime.Today;
                DateTime date2 = date1.AddDays(365.0);
                var iblPrevDate = iblu ? date1.AddDays(-1) : date1;
                cmbValidUpto.BlackoutDates.Add(new CalendarDateRange(DateTime.MinValue, iblPrevDate));
                // The loop starts at today, so a weekend today is blacked out in both modes.
                for (DateTime date = date1; date <= date2; date = date.AddDays(1.0))
                {
                    if (date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday)
                        cmbValidUpto.BlackoutDates.Add(new CalendarDateRange(date));
                }
                cmbValidUpto.BlackoutDates.Add(new CalendarDateRange(date2.AddDays(1.0), DateTime.MaxValue));
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Null until DateValidate first runs; it records only the mode, not which picker was
        /// configured.
        /// </summary>
        bool? _blackoutForModify = null;
        /// <summary>
        /// Sets the scrip search filter. Equity clears AMO and uses filter cgm; otherwise filter
        /// cqj2 is used and the spread expiries are cleared.
        /// </summary>
        public void AMOValues(bool isEquity)
        {
            if (isEquity)
            {
                IsAMO = false;
                triggerOrderWin.ScripSearch.SetExchangeFilter(ConstantsApp.def.cgm);
            }
            else
            {
                expLeg1 = String.Empty;
                expLeg2 = String.Empty;
                triggerOrderWin.ScripSearch.SetExchangeFilter(ConstantsApp.def.cqj2);
            }
        }
        /// <summary>
        /// Builds an OrderMargin from the first leg and asks the shared order-entry view model to
        /// check the margin. The full ExistsMustHaveValue validation runs first, so CurrentScrip is
        /// non-null after that point. Only format and overflow errors are caught and logged; other
        /// exceptions propagate to the command.
        /// </summary>
        public void ManageTriggerOrder()
        {
            if (null == triggerOrderWin)
            {
                return;
            }
            if (ExistsMustHaveValue() == false)
            {
                return;
            }

            // scripInfo stays null when there is no CurrentScrip, and every converter below
            // receives it unchanged.
            ScripData scripInfo = null;
            OrderMargin Msg = new OrderMargin();

            if (CurrentScrip != null)
            {
                scripInfo = CurrentScrip.ScripInfo;
            }
            try
            {
                if (IsModifyMode)
                {
                    // In modify mode with an order-book row, the original quantity, the filled
                    // quantity and the price are added. QtyToFill becomes the typed quantity plus
                    // the converted filled quantity: a box value of 60 with 40 already filled
                    // gives 100.
                    if (CurrentObItem != null)
                    {
                        Msg.RedOrgQty = UFT_Convertor.GetActualQty(CurrentObItem.Quantity, scripInfo);
                        Msg.TotalFillQty = UFT_Convertor.GetActualQty(CurrentObItem.TotalFillQty, scripInfo);
                        Msg.RedOrgPrice = PriceConvertor.ConvertRupeesToPaisa(CurrentObItem.Price, scripInfo);
                        Msg.QtyToFill = triggerOrderWin.QuantityBox.GetQtyValue() + UFT_Convertor.GetActualQty(CurrentObItem.TotalFillQty, scripInfo);
                        // The original trigger price is added only for cqb and clq2, the two types
                        // that carry a trigger.
                        if (SelectedOrderType == ConstantsApp.def.cqb || SelectedOrderType == ConstantsApp.def.clq2)
                        {
                            Msg.RedOrgTriggerPrice = PriceConvertor.ConvertRupeesToPaisa(CurrentObItem.TriggerPrice, scripInfo);
                        }

                        // For the display forms of the Brdr and Bgkn products, the row's
                        // SnoNorenOrdNum and SnoOrderType are converted and copied. These
                        // conversions can raise the format or overflow errors logged below.
                        if (SelectedProduct == ExchProd_Data.ConvertProduct(ConstantsApp.def.Brdr, NorenConstants.UFTDataForm.Display) || SelectedProduct == ExchProd_Data.ConvertProduct(ConstantsApp.def.Bgkn, NorenConstants.UFTDataForm.Display))
                        {
                            Msg.SnoNorenOrdNum = Convert.ToUInt64(CurrentObItem.SnoNorenOrdNum);
                            Msg.SnoOrdType = Convert.ToInt32(CurrentObItem.SnoOrderType);
                        }
                    }
                }
                else
                {
                    Msg.QtyToFill = triggerOrderWin.QuantityBox.GetQtyValue();
                }

                // A pro order uses Exch_Pcode when it is set and otherwise leaves AcctId unset. A
                // client order always uses the client search's selected id.
                if (IsPro)
                {
                    if (!string.IsNullOrEmpty(Exch_Pcode))
                    {
                        Msg.AcctId = Exch_Pcode;
                    }
                }
                else
                {
                    Msg.AcctId = triggerOrderWin.ClientSearch.__getSelectedViewId();
                }
                Msg.ExchSeg = Exchange;
                // A Bgfm order takes its side from selectedTransType; every other exchange maps
                // IsBuy to Bgkn or Bgkb.
                if (Exchange == ConstantsApp.def.Bgfm)
                {
                    Msg.TransType = UFT_Convertor.GetLibTransType(selectedTransType);
                }
                else
                {
                    Msg.TransType = IsBuy ? ConstantsApp.def.Bgkn : ConstantsApp.def.Bgkb;
                }
                Msg.Product = ExchProd_Data.ConvertProduct(SelectedProduct, NorenConstants.UFTDataForm.Library);
                Msg.Token = scripInfo.Token;
                Msg.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(triggerOrderWin.PriceBox.Text, scripInfo);
                Msg.PriceType = SelectedOrderType;
                // PriceType already holds SelectedOrderType. The branches add a trigger price for
                // cqb, and for clq2 both a trigger price and a zero fill price.
                if (SelectedOrderType == ConstantsApp.def.cqw)
                {
                    Msg.PriceType = ConstantsApp.def.cqw;
                }
                else if (SelectedOrderType == ConstantsApp.def.cqb)
                {
                    Msg.PriceType = ConstantsApp.def.cqb;
                    Msg.TriggerPrice = PriceConvertor.ConvertRupeesToPaisa(triggerOrderWin.TriggerPriceBox.Text, scripInfo);
                }
                else if (SelectedOrderType == ConstantsApp.def.clq2)
                {
                    Msg.PriceType = ConstantsApp.def.clq2;
                    Msg.PriceToFill = 0;
                    Msg.TriggerPrice = PriceConvertor.ConvertRupeesToPaisa(triggerOrderWin.TriggerPriceBox.Text, scripInfo);
                }

                // Summary text built from the Bgkw format with exchange, order type, product,
                // account, symbol, quantity and price text, passed along with the request.
                string msg = string.Format(ConstantsApp.def.Bgkw, Exchange, SelectedOrderType, SelectedProduct, Msg.AcctId, Symbol, triggerOrderWin.QuantityBox.GetQtyValue(), triggerOrderWin.PriceBox.Text);
                _orderEntryViewModel.CheckMargin(Msg, msg);
            }
            catch (FormatException ex)
            {
                UFT_Helper.LogException(ex);
            }
            catch (OverflowException ex)
            {
                UFT_Helper.LogException(ex);
            }
        }
        /// <summary>
        /// The window this view model drives, set by AuthenticateTriggerOrderWindow. Some methods
        /// guard against null, but many dereference it directly, so it must be set before
        /// populating or submitting.
        /// </summary>
        public TriggerOrderEntryWin triggerOrderWin;
        /// <summary>
        /// Attaches the window; call it before any method that reads controls.
        /// </summary>
        public void AuthenticateTriggerOrderWindow(TriggerOrderEntryWin win)
        {
            triggerOrderWin = win;
        }
        /// <summary>
        /// Margin-button handler; it runs the same validation as a submission before building the
        /// margin request.
        /// </summary>
        private void cmdClickOEOrderMargin_Click()
        {
            ManageTriggerOrder();
        }
        /// <summary>
        /// Entry point of the create command: a two-leg request when IsOCO is set, otherwise a
        /// single-leg request.
        /// </summary>
        public void ManageOCOOrder()
        {
            if (IsOCO)
            {
                PerFormOCOOrder();
            }
            else
            {
                PlaceTriggerOrder();
            }
        }

        /// <summary>
        /// Builds and sends a two-leg OiCreation. The alert's scrip comes from the scrip search
        /// selection, and the two trigger values become two variables. Both legs share symbol,
        /// exchange, side, duration and product; each has its own price type, price, quantity,
        /// disclosed quantity and trigger.
        /// </summary>
        public void PerFormOCOOrder()
        {
            ScripData scripInfo = null;

            if (CurrentScrip != null)
            {
                scripInfo = CurrentScrip.ScripInfo;
            }

            // ValidateOCO runs only after ExistsMustHaveValue passes, and relies on the non-null
            // CurrentScrip that check ensures.
            if (ExistsMustHaveValue() == true && ValidateOCO() == true)
            {
                // The alert's exchange, token and symbol come from the scrip search's current
                // selection, while prices are converted with CurrentScrip's data.
                MarketWatchItem currentMWItem = triggerOrderWin.ScripSearch.GetSelectedItem();
                OiCreation Msg = new OiCreation();
                Msg.SrcUserId = NorenStores.userData.LoggedInUser;
                // getOcoAlert decides only on OcoSelectedAlert; with the row value that IsOCO
                // sets, it yields cps3.
                Msg.AlName = getOcoAlert(OcoSelectedAlert, OCOSelectedCondition);
                Msg.Exchange = currentMWItem?.Exchange;
                Msg.Token = currentMWItem?.Token;
                Msg.TradingSymbol = currentMWItem?.Trading_Symbol;
                // Day takes precedence when both flags are set. When neither is set, Validity
                // stays unset, but ExistsMustHaveValue has already rejected that case.
                if (IsDay == true)
                {
                    Msg.Validity = ConstantsApp.def.clrj;
                }
                else if (IsGTT == true)
                {
                    Msg.Validity = ConstantsApp.def.cmr;
                }
                OiVariable oiVar = new OiVariable();
                oiVar.VariableName = ConstantsApp.def.crp;
                // The first value box's IsSymbolTrigger flag decides how both values are read: as
                // a price converted with the selected scrip's data, or as a whole number from
                // GetLongValue.
                if (triggerOrderWin.UC_EditText_Value.IsSymbolTrigger)
                    oiVar.VariableValue = PriceConvertor.ConvertRupeesToPaisa(UFT_Convertor.GetDoubleValue(Value), currentMWItem?.ScripInfo);
                else
                    oiVar.VariableValue = UFT_Convertor.GetLongValue(Value);
                Msg.Oivariables.Add(oiVar);

                OiVariable oiVar2 = new OiVariable();
                oiVar2.VariableName = ConstantsApp.def.ccf2;
                if (triggerOrderWin.UC_EditText_Value.IsSymbolTrigger)
                    oiVar2.VariableValue = PriceConvertor.ConvertRupeesToPaisa(UFT_Convertor.GetDoubleValue(OCOValue), currentMWItem?.ScripInfo);
                else
                    oiVar2.VariableValue = UFT_Convertor.GetLongValue(OCOValue);
                Msg.Oivariables.Add(oiVar2);

                Msg.RemarksText = triggerOrderWin.RemarksEdit.Text;
                Msg.PricePrecision = currentMWItem.ScripInfo.PreciPoints;
                Msg.Multiplier = currentMWItem.ScripInfo.Multiplier;
                Msg.SrcBrokerId = NorenStores.userData.get_LoggedInBroker();
                // ValidityTime is sent only while the date box is checked; GetUnixTime converts
                // the nullable value.
                if (IsDateChecked == true)
                {
                    Msg.ValidityTime = (UFT_Convertor.GetUnixTime(ValidityTime));
                }

                //leg1
                Msg.PlaceOrderParams = new PlaceOrderParams();
                // Leg one takes the form's symbol, exchange and side, the first order type and
                // duration, and the price and quantities from the main boxes.
                Msg.PlaceOrderParams.TradingSymbol = Symbol;
                Msg.PlaceOrderParams.ExchSeg = Exchange;
                Msg.PlaceOrderParams.TransType = IsBuy ? ConstantsApp.def.Bgkn : ConstantsApp.def.Bgkb;
                Msg.PlaceOrderParams.PriceType = SelectedOrderType;
                Msg.PlaceOrderParams.OrdDuration = SelectedOrderDur;
                Msg.PlaceOrderParams.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(triggerOrderWin.PriceBox.Text, scripInfo);
                Msg.PlaceOrderParams.Product = ExchProd_Data.ConvertProduct(SelectedProduct, NorenConstants.UFTDataForm.Library);
                Msg.PlaceOrderParams.AcctId = AccountId;
                Msg.PlaceOrderParams.UserId = NorenStores.userData.LoggedInUser;
                Msg.PlaceOrderParams.OrdSrc = ConstantsApp.def.cqc2;
                Msg.PlaceOrderParams.QtyToFill = triggerOrderWin.QuantityBox.GetQtyValue();
                Msg.PlaceOrderParams.DiscQty = triggerOrderWin.UC_EditText_DiscQty.GetQtyValue();
                // The trigger price is set only for cqb and clq2; other types leave it unset.
                if (SelectedOrderType == ConstantsApp.def.cqb || SelectedOrderType == ConstantsApp.def.clq2)
                {
                    Msg.PlaceOrderParams.TriggerPrice = PriceConvertor.ConvertRupeesToPaisa(triggerOrderWin.TriggerPriceBox.Text, scripInfo);
                }

                // A pro leg uses Exch_Pcode when set, with CustFirm Bgwu. A client leg uses the
                // client search id and CustFirm Bgrf, with the participant taken from
                // selectedPcode: Brnh stays Brnh, Brmx becomes Bgsb, and anything else becomes the
                // account's dealer, or is cleared with ResetParticId when no dealer is found.
                if (IsPro == true)
                {
                    if (!string.IsNullOrEmpty(Exch_Pcode))
                    {
                        Msg.PlaceOrderParams.AcctId = Exch_Pcode;
                    }

                    Msg.PlaceOrderParams.CustFirm = ConstantsApp.def.Bgwu;
                }
                else
                {
                    Msg.PlaceOrderParams.AcctId = triggerOrderWin.ClientSearch.__getSelectedViewId();
                    Msg.PlaceOrderParams.CustFirm = ConstantsApp.def.Bgrf;
                    if (selectedPcode == ConstantsApp.def.Brnh)
                    {
                        Msg.PlaceOrderParams.ParticId = ConstantsApp.def.Brnh;
                    }
                    else if (selectedPcode == ConstantsApp.def.Brmx)
                    {
                        Msg.PlaceOrderParams.ParticId = ConstantsApp.def.Bgsb;
                    }
                    else
                    {
                        Msg.PlaceOrderParams.ParticId = NorenStores.entityStore.GetDealer(Exchange, Msg.PlaceOrderParams.AcctId);
                        if (string.IsNullOrEmpty(Msg.PlaceOrderParams.ParticId))
                        {
                            Msg.PlaceOrderParams.ResetParticId();
                        }
                    }
                }

                //leg2
                Msg.PlaceOrderParamsLeg2 = new PlaceOrderParams();
                // Leg two repeats the symbol, exchange, side, duration and product of leg one, but
                // reads its own price type and the Oco boxes.
                Msg.PlaceOrderParamsLeg2.TradingSymbol = Symbol;
                Msg.PlaceOrderParamsLeg2.ExchSeg = Exchange;
                Msg.PlaceOrderParamsLeg2.TransType = IsBuy ? ConstantsApp.def.Bgkn : ConstantsApp.def.Bgkb;
                Msg.PlaceOrderParamsLeg2.PriceType = OcoSelectedOrderType;
                Msg.PlaceOrderParamsLeg2.OrdDuration = SelectedOrderDur;
                Msg.PlaceOrderParamsLeg2.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(triggerOrderWin.OcoPriceBox.Text, scripInfo);
                Msg.PlaceOrderParamsLeg2.Product = ExchProd_Data.ConvertProduct(SelectedProduct, NorenConstants.UFTDataForm.Library);
                Msg.PlaceOrderParamsLeg2.AcctId = AccountId;
                Msg.PlaceOrderParamsLeg2.UserId = NorenStores.userData.LoggedInUser;
                Msg.PlaceOrderParamsLeg2.OrdSrc = ConstantsApp.def.cqc2;
                Msg.PlaceOrderParamsLeg2.QtyToFill = triggerOrderWin.OcoQuantityBox.GetQtyValue();
                Msg.PlaceOrderParamsLeg2.DiscQty = triggerOrderWin.UC_EditText_OcoDiscQty.GetQtyValue();
                if (OcoSelectedOrderType == ConstantsApp.def.cqb || OcoSelectedOrderType == ConstantsApp.def.clq2)
                {
                    Msg.PlaceOrderParamsLeg2.TriggerPrice = PriceConvertor.ConvertRupeesToPaisa(triggerOrderWin.OcoTriggerPriceBox.Text, scripInfo);
                }

                if (IsPro == true)
                {
                    if (!string.IsNullOrEmpty(Exch_Pcode))
                    {
                        Msg.PlaceOrderParamsLeg2.AcctId = Exch_Pcode;
                    }

                    Msg.PlaceOrderParamsLeg2.CustFirm = ConstantsApp.def.Bgwu;
                }
                else
                {
                    Msg.PlaceOrderParamsLeg2.AcctId = triggerOrderWin.ClientSearch.__getSelectedViewId();
                    Msg.PlaceOrderParamsLeg2.CustFirm = ConstantsApp.def.Bgrf;
                    if (selectedPcode == ConstantsApp.def.Brnh)
                    {
                        Msg.PlaceOrderParamsLeg2.ParticId = ConstantsApp.def.Brnh;
                    }
                    else if (selectedPcode == ConstantsApp.def.Brmx)
                    {
                        Msg.PlaceOrderParamsLeg2.ParticId = ConstantsApp.def.Bgsb;
                    }
                    else
                    {
                        // The dealer is looked up with leg one's account id, which the client
                        // branch above set to the same client search id.
                        Msg.PlaceOrderParamsLeg2.ParticId = NorenStores.entityStore.GetDealer(Exchange, Msg.PlaceOrderParams.AcctId);
                        if (string.IsNullOrEmpty(Msg.PlaceOrderParamsLeg2.ParticId))
                        {
                            Msg.PlaceOrderParamsLeg2.ResetParticId();
                        }
                    }
                }

                // A replacement carries OIID and is sent with Brnk. A new placement first saves
                // the remarks for KeepLastRemarks and is sent with Brnl. ProcessProtoMsg handles
                // the replies in both cases.
                if (IsReplace == true)
                {
                    Msg.OiId = OIID;
                    ReqBroker.SendRePlaceScripAlertReq(ConstantsApp.def.Brnk, Msg, new OnResponse(ProcessProtoMsg));
                }
                else
                {
                    _lastRemarks = triggerOrderWin.RemarksEdit.Text;
                    ReqBroker.SendPlaceScripAlertReq(ConstantsApp.def.Brnl, Msg, new OnResponse(ProcessProtoMsg));

                }

                // The form is reset right after sending, without waiting for the reply.
                DefaultStateOrderWindow();
            }
        }

        /// <summary>
        /// Single-leg version of PerFormOCOOrder. It uses the same ExistsMustHaveValue validation,
        /// one crp trigger variable from Value and one PlaceOrderParams built the same way, then
        /// follows the same place-or-replace routing and reset.
        /// </summary>
        public void PlaceTriggerOrder()
        {
            ScripData scripInfo = null;

            if (CurrentScrip != null)
            {
                scripInfo = CurrentScrip.ScripInfo;
            }

            if (ExistsMustHaveValue() == true)
            {
                MarketWatchItem currentMWItem = triggerOrderWin.ScripSearch.GetSelectedItem();
                OiCreation Msg = new OiCreation();
                Msg.SrcUserId = NorenStores.userData.LoggedInUser;
                // The two-argument getAlert combines the UI alert name with the selected
                // condition; for example, row with ccq gives cps, and row with ccr gives cps2.
                Msg.AlName = getAlert(SelectAlert, SelectedCondition);
                Msg.Exchange = currentMWItem?.Exchange;
                Msg.Token = currentMWItem?.Token;
                Msg.TradingSymbol = currentMWItem?.Trading_Symbol;
                if (IsDay == true)
                {
                    Msg.Validity = ConstantsApp.def.clrj;
                }
                else if (IsGTT == true)
                {
                    Msg.Validity = ConstantsApp.def.cmr;
                }
                OiVariable oiVar = new OiVariable();
                oiVar.VariableName = ConstantsApp.def.crp;
                if (triggerOrderWin.UC_EditText_Value.IsSymbolTrigger)
                    oiVar.VariableValue = PriceConvertor.ConvertRupeesToPaisa(UFT_Convertor.GetDoubleValue(Value), currentMWItem?.ScripInfo);
                else
                    oiVar.VariableValue = UFT_Convertor.GetLongValue(Value);
                Msg.Oivariables.Add(oiVar);
                Msg.RemarksText = triggerOrderWin.RemarksEdit.Text;
                Msg.PricePrecision = currentMWItem.ScripInfo.PreciPoints;
                Msg.Multiplier = currentMWItem.ScripInfo.Multiplier;
                if (IsDateChecked == true)
                {
                    Msg.ValidityTime = (UFT_Convertor.GetUnixTime(ValidityTime));
                }


                Msg.PlaceOrderParams = new PlaceOrderParams();
                Msg.PlaceOrderParams.TradingSymbol = Symbol;
                Msg.PlaceOrderParams.ExchSeg = Exchange;
                Msg.PlaceOrderParams.TransType = IsBuy ? ConstantsApp.def.Bgkn : ConstantsApp.def.Bgkb;
                Msg.PlaceOrderParams.PriceType = SelectedOrderType;
                Msg.PlaceOrderParams.OrdDuration = SelectedOrderDur;
                Msg.PlaceOrderParams.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(triggerOrderWin.PriceBox.Text, scripInfo);
                Msg.PlaceOrderParams.Product = ExchProd_Data.ConvertProduct(SelectedProduct, NorenConstants.UFTDataForm.Library);
                Msg.PlaceOrderParams.AcctId = AccountId;
                Msg.PlaceOrderParams.UserId = NorenStores.userData.LoggedInUser;
                Msg.PlaceOrderParams.OrdSrc = ConstantsApp.def.cqc2;
                Msg.PlaceOrderParams.QtyToFill = triggerOrderWin.QuantityBox.GetQtyValue();
                Msg.PlaceOrderParams.DiscQty = triggerOrderWin.UC_EditText_DiscQty.GetQtyValue();
                if (SelectedOrderType == ConstantsApp.def.cqb || SelectedOrderType == ConstantsApp.def.clq2)
                {
                    Msg.PlaceOrderParams.TriggerPrice = PriceConvertor.ConvertRupeesToPaisa(triggerOrderWin.TriggerPriceBox.Text, scripInfo);
                }

                if (IsPro == true)
                {
                    if (!string.IsNullOrEmpty(Exch_Pcode))
                    {
                        Msg.PlaceOrderParams.AcctId = Exch_Pcode;
                    }

                    Msg.PlaceOrderParams.CustFirm = ConstantsApp.def.Bgwu;
                }
                else
                {
                    Msg.PlaceOrderParams.AcctId = triggerOrderWin.ClientSearch.__getSelectedViewId();
                    Msg.PlaceOrderParams.CustFirm = ConstantsApp.def.Bgrf;
                    if (selectedPcode == ConstantsApp.def.Brnh)
                    {
                        Msg.PlaceOrderParams.ParticId = ConstantsApp.def.Brnh;
                    }
                    else if (selectedPcode == ConstantsApp.def.Brmx)
                    {
                        Msg.PlaceOrderParams.ParticId = ConstantsApp.def.Bgsb;
                    }
                    else
                    {
                        Msg.PlaceOrderParams.ParticId = NorenStores.entityStore.GetDealer(Exchange, Msg.PlaceOrderParams.AcctId);
                        if (string.IsNullOrEmpty(Msg.PlaceOrderParams.ParticId))
                        {
                            Msg.PlaceOrderParams.ResetParticId();
                        }
                    }
                }

                Msg.SrcBrokerId = NorenStores.userData.get_LoggedInBroker();
                if (IsReplace == true)
                {
                    Msg.OiId = OIID;
                    ReqBroker.SendRePlaceScripAlertReq(ConstantsApp.def.Brnk, Msg, new OnResponse(ProcessProtoMsg));
                }
                else
                {
                    _lastRemarks = triggerOrderWin.RemarksEdit.Text;
                    ReqBroker.SendPlaceScripAlertReq(ConstantsApp.def.Brnl, Msg, new OnResponse(ProcessProtoMsg));

                }

                DefaultStateOrderWindow();
            }
        }

        /// <summary>
        /// Runs after a request is sent. With the close-on-place setting on, the price box is
        /// cleared, the window closed, and the account reset if that setting is on. Otherwise the
        /// window stays open: the default button is hidden, the account is resynced when the reset
        /// setting is on, and ResetOrderWindow is scheduled to restore focus.
        /// </summary>
        public void DefaultStateOrderWindow()
        {
            if (UFT_Helper.IsCloseOnOrderPlace())
            {
                bShowDefaultBtn = true;
                triggerOrderWin.PriceBox.Text = String.Empty;
                triggerOrderWin.OrderEntry.Close();

                if (UFT_Helper.IsResetAccountOnOE())
                {
                    AccountId = string.Empty;
                    triggerOrderWin.ClientSearch.ResetToDefault();
                }
            }
            else
            {
                bShowDefaultBtn = false;
                string clientId = NorenStores.entityStore.GetSelectedClientId();
                if (UFT_Helper.IsResetAccountOnOE())
                {
                    // A missing or unknown selected client resets the search; a valid one is set
                    // together with its participant list. Account details are fetched in both
                    // cases.
                    if (string.IsNullOrEmpty(clientId) || !NorenStores.entityStore.ClientIdExist(clientId))
                    {
                        triggerOrderWin.ClientSearch.ResetToDefault();
                    }
                    else
                    {
                        triggerOrderWin.ClientSearch.SetAccount(clientId, true, Exchange);
                        SetPcodeList(Exchange, clientId, null);
                    }
                    triggerOrderWin.ClientSearch.FetchAccountDetails();
                }
                // ResetOrderWindow is queued through RunOnStaThreadWhenReady with 1000 as its
                // first argument, so focus and the default button are restored later rather than
                // during this call.
                UFT_Helper.RunOnStaThreadWhenReady.Invoke(1000, new Action(ResetOrderWindow));
            }

        }
        /// <summary>
        /// Validates the second leg in the same order ValidateBasic uses for the first, then checks
        /// OCOValue. It returns false at the first failing step. CurrentScrip must already be
        /// non-null, which ExistsMustHaveValue ensures when this runs from PerFormOCOOrder.
        /// </summary>
        public bool ValidateOCO()
        {
            bool isOCOMktOrderType = false;
            bool isMktOrderType = false;

            if (DataValidator.ValidateQty(triggerOrderWin.OcoQuantityBox.Text, CurrentScrip.ScripInfo, triggerOrderWin.OcoQuantityBox, triggerOrderWin.OrderEntry, ConstantsApp.def.Brno) == false)
                return false;

            // isOCOMktOrderType is true for every type except cqw, Brsg and clq2, and only those
            // true cases get the price check just below.
            if (OcoSelectedOrderType != ConstantsApp.def.cqw
                && OcoSelectedOrderType != ConstantsApp.def.Brsg
                && OcoSelectedOrderType != ConstantsApp.def.clq2)
            {
                isOCOMktOrderType = true;
            }

            if (isOCOMktOrderType == true
                && DataValidator.ValidatePrice(triggerOrderWin.OcoPriceBox.Text, CurrentScrip.ScripInfo, triggerOrderWin.OcoPriceBox, triggerOrderWin.OrderEntry, ConstantsApp.def.cpt) == false)
                return false;

            // The trigger types cqb and clq2 are refused when the shared duration is Brrj2;
            // otherwise they need a valid trigger price, and for cqb the trigger is also checked
            // against the price for the current side.
            if (OcoSelectedOrderType == ConstantsApp.def.cqb || OcoSelectedOrderType == ConstantsApp.def.clq2)
            {
                if (SelectedOrderDur == ConstantsApp.def.Brrj2)
                {
                    UFT_Helper.ShowMessageBox(triggerOrderWin.OrderEntry, ConstantsApp.def.cwg, $"{Exchange}{ConstantsApp.def.Bgsb}{OcoSelectedOrderType}{ConstantsApp.def.Bgrt}{SelectedOrderDur}", NorenConstants.IconType.Error);
                    return false;
                }
                if (DataValidator.ValidatePrice(triggerOrderWin.OcoTriggerPriceBox.Text, CurrentScrip.ScripInfo, triggerOrderWin.OcoTriggerPriceBox, triggerOrderWin.OrderEntry, ConstantsApp.def.cwh) == false)
                    return false;
                if (OcoSelectedOrderType == ConstantsApp.def.cqb
                    && DataValidator.ValidateTriggerPrice(IsBuy, triggerOrderWin.OcoTriggerPriceBox.Text, triggerOrderWin.OcoPriceBox.Text, CurrentScrip.ScripInfo, triggerOrderWin.OcoTriggerPriceBox, triggerOrderWin.OrderEntry) == false)
                    return false;
            }

            // The disclosed quantity is checked against this leg's own quantity text.
            if (DataValidator.ValidateDisclosedQty(CurrentScrip.ScripInfo, triggerOrderWin.UC_EditText_OcoDiscQty.Text, triggerOrderWin.OcoQuantityBox.Text, triggerOrderWin.UC_EditText_OcoDiscQty, triggerOrderWin.OrderEntry) == false)
                return false;
            // These later checks repeat the trigger and price validation through the overloads
            // that take the MarketWatchItem instead of its ScripInfo.
            if (OcoSelectedOrderType == ConstantsApp.def.cqb || OcoSelectedOrderType == ConstantsApp.def.clq2)
            {
                if (DataValidator.ValidatePrice(triggerOrderWin.OcoTriggerPriceBox.Text, CurrentScrip, triggerOrderWin.OcoTriggerPriceBox, triggerOrderWin.OrderEntry, ConstantsApp.def.cwh) == false)
                    return false;
            }
            if (isOCOMktOrderType == true ||
                (OcoSelectedOrderType == ConstantsApp.def.Brsg))
            {
                if (DataValidator.ValidatePrice(triggerOrderWin.OcoPriceBox.Text, CurrentScrip, triggerOrderWin.OcoPriceBox, triggerOrderWin.OrderEntry, ConstantsApp.def.cpt) == false)
                    return false;
            }
            ////OCO-Value Validation
            if (SelectAlert == ConstantsApp.def.Brrt && DataValidator.IsValidPrice(OCOValue, CurrentScrip.ScripInfo) == false)
            {
                triggerOrderWin.UC_EditText_OcoValue.Focus();
                UFT_Helper.ShowMessageBox(null, ConstantsApp.def.cwx, ConstantsApp.def.cpj3, NorenConstants.IconType.Error);
                return false;
            }
            // isMktOrderType is true unless the second leg is Brsg or the first leg's alert is
            // Brrt; for a Brrt alert, OCOValue was already checked as a price just above.
            if (OcoSelectedOrderType != ConstantsApp.def.Brsg && SelectAlert != ConstantsApp.def.Brrt)
            {
                isMktOrderType = true;
            }

            // The OCO value box decides how OCOValue is validated: as a price when it is a symbol
            // trigger, otherwise as a quantity.
            if (triggerOrderWin.UC_EditText_OcoValue.IsSymbolTrigger)
            {
                if (isMktOrderType == true && DataValidator.ValidatePrice(OCOValue, CurrentScrip.ScripInfo, triggerOrderWin.UC_EditText_OcoValue, triggerOrderWin.OrderEntry, ConstantsApp.def.clg) == false)
                    return false;
            }
            else
            {
                if (DataValidator.ValidateQty(OCOValue, CurrentScrip.ScripInfo, triggerOrderWin.UC_EditText_OcoValue, triggerOrderWin.OrderEntry, ConstantsApp.def.Brno) == false)
                    return false;
            }

            return true;
        }
        /// <summary>
        /// Validates the account (client or pro), the scrip, and the first leg's order type,
        /// product, quantity, prices and disclosed quantity, stopping at the first failure. For cqw
        /// and clq2 it also writes "0" into the price box, and that change stays even when a later
        /// check fails.
        /// </summary>
        public bool ValidateBasic()
        {
            bool isMktOrderType = false;
            if (IsCli == true)
            {
                if (triggerOrderWin.ClientSearch.ValidateSelection(triggerOrderWin.OrderEntry) == false)
                {
                    return false;
                }
            }

            if (IsPro == true)
            {
                if (string.IsNullOrEmpty(Exch_Pcode))
                {
                    UFT_Helper.ShowMessageBox(triggerOrderWin.OrderEntry, ConstantsApp.def.cwx, ConstantsApp.def.Bgfn, NorenConstants.IconType.Error);
                    return false;
                }
            }

            //Check Exchange
            if (triggerOrderWin.ScripSearch.Validate(triggerOrderWin.OrderEntry, ConstantsApp.def.cik) == false)
            {
                return false;
            }

            // Without a scrip the search is cleared and validation stops here, because the checks
            // that follow read CurrentScrip.ScripInfo.
            if (CurrentScrip == null)
            {
                triggerOrderWin.ScripSearch.ResetWatchScrip();
                UFT_Helper.ShowMessageBox(triggerOrderWin.OrderEntry, ConstantsApp.def.cwx, ConstantsApp.def.cik, NorenConstants.IconType.Error);
                return false;
            }

            // The order type may be empty only for auction scrips, that is, while showAucNum is
            // true.
            if (string.IsNullOrEmpty(SelectedOrderType) && !showAucNum)
            {
                triggerOrderWin.OrderTypeComboBox.Focus();
                UFT_Helper.ShowMessageBox(triggerOrderWin.OrderEntry, ConstantsApp.def.cwx, ConstantsApp.def.Bgeh, NorenConstants.IconType.Error);
                return false;
            }

            if (string.IsNullOrEmpty(SelectedProduct))
            {
                triggerOrderWin.ProductCombo.Focus();
                UFT_Helper.ShowMessageBox(triggerOrderWin.OrderEntry, ConstantsApp.def.cwx, ConstantsApp.def.Bgrd, NorenConstants.IconType.Error);
                return false;
            }

            if (SelectedOrderType == ConstantsApp.def.cqw || SelectedOrderType == ConstantsApp.def.clq2)
            {
                triggerOrderWin.PriceBox.Text = "0";
            }
            // Brsg is allowed only for a scrip whose OptionType is Brsg.
            if (SelectedOrderType == ConstantsApp.def.Brsg)
            {
                if (CurrentScrip != null && CurrentScrip.ScripInfo.OptionType != ConstantsApp.def.Brsg)
                {
                    UFT_Helper.ShowMessageBox(triggerOrderWin.OrderEntry, ConstantsApp.def.cwx, ConstantsApp.def.Bgik, NorenConstants.IconType.Error);
                    return false;
                }
            }

            if (DataValidator.ValidateQty(triggerOrderWin.QuantityBox.Text, CurrentScrip.ScripInfo, triggerOrderWin.QuantityBox, triggerOrderWin.OrderEntry, ConstantsApp.def.Brno) == false)
                return false;
            // isMktOrderType is true for every order type except cqw, Brsg and clq2; those three
            // skip the first price check.
            if (SelectedOrderType != ConstantsApp.def.cqw && SelectedOrderType != ConstantsApp.def.Brsg
                && SelectedOrderType != ConstantsApp.def.clq2)
            {
                isMktOrderType = true;
            }
            if (isMktOrderType == true &&
                DataValidator.ValidatePrice(triggerOrderWin.PriceBox.Text, CurrentScrip.ScripInfo, triggerOrderWin.PriceBox, triggerOrderWin.OrderEntry, ConstantsApp.def.cpt) == false)
                return false;

            // For trigger types, a Brrj2 duration is refused with a message naming exchange, type
            // and duration, and the trigger price must be valid. For cqb, ValidateTriggerPrice
            // also checks trigger against price for the side.
            if (SelectedOrderType == ConstantsApp.def.cqb || SelectedOrderType == ConstantsApp.def.clq2)
            {
                if (SelectedOrderDur == ConstantsApp.def.Brrj2)
                {
                    UFT_Helper.ShowMessageBox(triggerOrderWin.OrderEntry, ConstantsApp.def.cwg, $"{Exchange}{ConstantsApp.def.Bgsb}{SelectedOrderType}{ConstantsApp.def.Bgrt}{SelectedOrderDur}", NorenConstants.IconType.Error);
                    return false;
                }
                if (DataValidator.ValidatePrice(triggerOrderWin.TriggerPriceBox.Text, CurrentScrip.ScripInfo, triggerOrderWin.TriggerPriceBox, triggerOrderWin.OrderEntry, ConstantsApp.def.cwh) == false)
                    return false;
                if (SelectedOrderType == ConstantsApp.def.cqb
                    && DataValidator.ValidateTriggerPrice(IsBuy, triggerOrderWin.TriggerPriceBox.Text, triggerOrderWin.PriceBox.Text, CurrentScrip.ScripInfo, triggerOrderWin.TriggerPriceBox, triggerOrderWin.OrderEntry) == false)
                    return false;
            }

            if (DataValidator.ValidateDisclosedQty(CurrentScrip.ScripInfo, triggerOrderWin.UC_EditText_DiscQty.Text, triggerOrderWin.QuantityBox.Text, triggerOrderWin.UC_EditText_DiscQty, triggerOrderWin.OrderEntry) == false)
                return false;

            if (SelectedOrderType == ConstantsApp.def.cqb || SelectedOrderType == ConstantsApp.def.clq2)
            {
                if (DataValidator.ValidatePrice(triggerOrderWin.TriggerPriceBox.Text, CurrentScrip, triggerOrderWin.TriggerPriceBox, triggerOrderWin.OrderEntry, ConstantsApp.def.cwh) == false)
                    return false;
            }

            // Brsg orders join the priced types for this second price check.
            if (isMktOrderType == true || (SelectedOrderType == ConstantsApp.def.Brsg))
            {
                if (DataValidator.ValidatePrice(triggerOrderWin.PriceBox.Text, CurrentScrip, triggerOrderWin.PriceBox, triggerOrderWin.OrderEntry, ConstantsApp.def.cpt) == false)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Full validation of the first leg and its alert, run before margin checks and
        /// submissions. After ValidateBasic it requires a condition, an alert name and either day
        /// or GTT validity, then checks Value according to the alert type, and finally the custom
        /// date.
        /// </summary>
        public bool ExistsMustHaveValue()
        {
            bool isMktOrderType = false;
            if (ValidateBasic() == false)
            {
                return false;
            }
            if (triggerOrderWin.ScripSearch.Validate(triggerOrderWin.OrderEntry, ConstantsApp.def.cik) == false)
            {
                return false;
            }

            if (string.IsNullOrEmpty(SelectedCondition))
            {
                triggerOrderWin.ConditionTypeComboBox.Focus();
                UFT_Helper.ShowMessageBox(triggerOrderWin.OrderEntry, ConstantsApp.def.cwg, ConstantsApp.def.cqg3, NorenConstants.IconType.Error);
                return false;
            }

            //Order Alert Validation
            if (string.IsNullOrEmpty(SelectAlert))
            {
                triggerOrderWin.AlertTypeComboBox.Focus();
                UFT_Helper.ShowMessageBox(triggerOrderWin.OrderEntry, ConstantsApp.def.cwg, ConstantsApp.def.Bgez, NorenConstants.IconType.Error);
                return false;
            }

            if (!IsDay && !IsGTT)
            {
                triggerOrderWin.DayRadioButton.Focus();
                UFT_Helper.ShowMessageBox(triggerOrderWin.OrderEntry, ConstantsApp.def.cwg, ConstantsApp.def.Bgsx, NorenConstants.IconType.Error);
                return false;
            }

            // cpw and ccn alerts need no trigger value, so they return here and also skip the
            // custom-date checks below.
            if (SelectAlert == ConstantsApp.def.cpw || SelectAlert == ConstantsApp.def.ccn)
            {
                return true;
            }
            ////Trigger-Value Validation

            if (SelectAlert == ConstantsApp.def.Brrt && DataValidator.IsValidPrice(Value, CurrentScrip.ScripInfo) == false)
            {
                triggerOrderWin.UC_EditText_Value.Focus();
                UFT_Helper.ShowMessageBox(triggerOrderWin.OrderEntry, ConstantsApp.def.cwx, ConstantsApp.def.cpj3, NorenConstants.IconType.Error);
                return false;
            }

            // isMktOrderType is true unless the order type is Brsg or the alert is Brrt, whose
            // value was already checked as a price above.
            if (SelectedOrderType != ConstantsApp.def.Brsg && SelectAlert != ConstantsApp.def.Brrt)
            {
                isMktOrderType = true;
            }

            // Value is validated by the value box's mode: as a price for symbol triggers, as a
            // plain number for every alert except Brly, and as a quantity for Brly.
            if (triggerOrderWin.UC_EditText_Value.IsSymbolTrigger)
            {
                if (isMktOrderType == true && DataValidator.ValidatePrice(Value, CurrentScrip.ScripInfo, triggerOrderWin.UC_EditText_Value, triggerOrderWin.OrderEntry, ConstantsApp.def.clg) == false)
                    return false;
            }
            else if (SelectAlert != ConstantsApp.def.Brly)
            {
                if (DataValidator.IsValidNumber(Value) == false)
                {
                    triggerOrderWin.UC_EditText_Value.Focus();
                    UFT_Helper.ShowMessageBox(triggerOrderWin.OrderEntry, ConstantsApp.def.cwx, ConstantsApp.def.cpj3, NorenConstants.IconType.Error);
                    return false;
                }
            }
            else
            {
                if (DataValidator.ValidateQty(Value, CurrentScrip.ScripInfo, triggerOrderWin.UC_EditText_Value, triggerOrderWin.OrderEntry, ConstantsApp.def.clg) == false)
                    return false;
            }


            if (IsDateChecked)
            {
                // Nullable<DateTime>.ToString() returns an empty string when there is no value, so
                // this catches a checked box with no date.
                if (string.IsNullOrEmpty(ValidityTime.ToString()))
                {
                    UFT_Helper.ShowMessageBox(triggerOrderWin.OrderEntry, ConstantsApp.def.cwx, ConstantsApp.def.Bgol, NorenConstants.IconType.Error);
                    return false;
                }
                if (IsModifyMode)
                {
                    // In modify mode, moving the date earlier than the alert's stored time is
                    // refused only when the new value is exactly today at midnight; a comparison
                    // with null on either side is false. PopulateEntryWindow sets
                    // currentScripAlItem when it loads an alert for modification.
                    if (ValidityTime < currentScripAlItem.ValidityTime && ValidityTime == DateTime.Today)
                    {
                        UFT_Helper.ShowMessageBox(triggerOrderWin.OrderEntry, ConstantsApp.def.cwx, ConstantsApp.def.Bgoi, NorenConstants.IconType.Error);
                        return false;
                    }
                }
            }

            return true;
        }
        /// <summary>
        /// Alert name for OCO requests. It checks the OcoSelectedAlert property, not its arguments:
        /// row gives cps3, and anything else an empty string.
        /// </summary>
        public string getOcoAlert(string name, string condition)
        {
            if (OcoSelectedAlert == ConstantsApp.def.row)
            {
                return ConstantsApp.def.cps3;
            }
            return string.Empty;
        }
        /// <summary>
        /// Builds the stored alert name from a UI name and a condition. The condition becomes cqg2
        /// for ccq and cph for anything else. The first five alert types have one name per variant,
        /// the last three one name regardless. Example: Brrs with ccq gives Bgla, with ccr Brrq;
        /// cpw always gives Bgkx. An unknown name gives an empty string.
        /// </summary>
        public string getAlert(string name, string condition)
        {
            string val = string.Empty;
            if (condition == ConstantsApp.def.ccq)
            {
                val = ConstantsApp.def.cqg2;
            }
            else
            {
                val = ConstantsApp.def.cph;
            }
            if (name == ConstantsApp.def.row)
            {
                if (val == ConstantsApp.def.cqg2)
                {
                    return ConstantsApp.def.cps;
                }
                return ConstantsApp.def.cps2;
            }
            if (name == ConstantsApp.def.cct)
            {
                if (val == ConstantsApp.def.cqg2)
                {
                    return ConstantsApp.def.cpz2;
                }
                return ConstantsApp.def.cpx;
            }
            if (name == ConstantsApp.def.Brrt)
            {
                if (val == ConstantsApp.def.cqg2)
                {
                    return ConstantsApp.def.Bglb;
                }
                return ConstantsApp.def.Brrr;
            }
            if (name == ConstantsApp.def.Brrs)
            {
                if (val == ConstantsApp.def.cqg2)
                {
                    return ConstantsApp.def.Bgla;
                }
                return ConstantsApp.def.Brrq;
            }
            if (name == ConstantsApp.def.cck)
            {
                if (val == ConstantsApp.def.cqg2)
                {
                    return ConstantsApp.def.Bglc;
                }
                return ConstantsApp.def.cpw2;
            }
            if (name == ConstantsApp.def.cpw)
            {
                return ConstantsApp.def.Bgkx;
            }
            if (name == ConstantsApp.def.ccn)
            {
                return ConstantsApp.def.Bgky;
            }
            if (name == ConstantsApp.def.Brly)
            {
                return ConstantsApp.def.Bglg;
            }
            return string.Empty;
        }
        /// <summary>
        /// Resets the alert part of the form: the first enabled alert type and condition (ccq), the
        /// first user exchange as SAExchange, both values "0", remarks cleared or restored, and no
        /// custom date. It needs the window for the remarks box.
        /// </summary>
        public void DefaultWinFillBasicFields()
        {
            // EnabledAlertTypes is fetched from the store twice here, once for the count and once
            // for the first entry.
            if (EnabledAlertTypes.Count > 0)
            {
                SelectAlert = EnabledAlertTypes[0];
            }
            if (EnabledCondition.Count > 0)
            {
                SelectedCondition = EnabledCondition[0];
            }
            if (EnabledExch.Count > 0)
            {
                SAExchange = EnabledExch[0];
            }
            Value = "0";
            OCOValue = "0";
            triggerOrderWin.RemarksEdit.Text = string.Empty;
            if (OrdersStore.KeepLastRemarks)
            {
                triggerOrderWin.RemarksEdit.Text = _lastRemarks;
            }

            IsDateChecked = false;
            ValidityTime = null;
        }

        /// <summary>
        /// Called when the scrip selection changes. It reloads CurrentScrip from the scrip search,
        /// then refreshes the symbol, the spread expiries and, while the price box is enabled, the
        /// prices from ask or bid. When nothing is selected, CurrentScrip is left null.
        /// </summary>
        void ResetFields()
        {
            if (triggerOrderWin != null)
            {
                CurrentScrip = null;
                MarketWatchItem mtItm = triggerOrderWin.ScripSearch.GetSelectedItem();
                if (mtItm != null)
                {
                    Symbol = mtItm.Trading_Symbol;
                    AssignScrip(mtItm);
                    if (SelectedOrderType == ConstantsApp.def.Brsg)
                    {
                        expLeg1 = ScripsStore.GetExpiryDate(mtItm.Exchange, mtItm.ScripInfo.SpreadTradingSymbolLeg1);
                        expLeg2 = ScripsStore.GetExpiryDate(mtItm.Exchange, mtItm.ScripInfo.SpreadTradingSymbolLeg2);
                    }
                    if (triggerOrderWin.PriceBox.IsEnabled)
                    {
                        // This local hides the IsBuy property inside the block and is derived from
                        // GetSideValue; buy takes the ask, sell takes the bid.
                        bool IsBuy = UFT_Convertor.IsBuyTransaction(GetSideValue(), true);
                        AskPrice = UFT_Helper.GetPriceAsDouble(mtItm.AskPrice1, mtItm.ScripInfo.PreciPoints).ToString();
                        BidPrice = UFT_Helper.GetPriceAsDouble(mtItm.BidPrice1, mtItm.ScripInfo.PreciPoints).ToString();
                        Price = IsBuy ? AskPrice : BidPrice;
                        OcoPrice = IsBuy ? AskPrice : BidPrice;
                    }
                }
            }
        }
        /// <summary>
        /// Side code used for account lookups: for Bgfm, the selected transaction type itself;
        /// otherwise Bgth for buy and Bgtb for sell.
        /// </summary>
        public string GetSideValue()
        {
            if (Exchange == ConstantsApp.def.Bgfm)
            {
                return selectedTransType;
            }
            if (!IsBuy)
            {
                return ConstantsApp.def.Bgtb;
            }
            return ConstantsApp.def.Bgth;
        }

        /// <summary>
        /// Makes scrip the current scrip and passes it to the scrip-properties view. With
        /// ScripInfo, each of the eight quantity, price, disclosed and trigger boxes of both legs
        /// gets that info, and Token, Exchange and Symbol are copied; without it, the eight boxes
        /// are cleared and Token emptied, leaving Exchange and Symbol. Both disclosed boxes return
        /// to "0" in either case.
        /// </summary>
        public void AssignScrip(MarketWatchItem scrip)
        {
            CurrentScrip = scrip;
            NorenStores.scripPropertiesViewModel?.updtScrip(scrip);
            if (CurrentScrip != null && CurrentScrip.ScripInfo != null)
            {
                triggerOrderWin.QuantityBox.SetScripInfo(CurrentScrip.ScripInfo);
                triggerOrderWin.PriceBox.SetScripInfo(CurrentScrip.ScripInfo);
                triggerOrderWin.UC_EditText_DiscQty.SetScripInfo(CurrentScrip.ScripInfo);
                triggerOrderWin.TriggerPriceBox.SetScripInfo(CurrentScrip.ScripInfo);
                triggerOrderWin.OcoQuantityBox.SetScripInfo(CurrentScrip.ScripInfo);
                triggerOrderWin.OcoPriceBox.SetScripInfo(CurrentScrip.ScripInfo);
                triggerOrderWin.UC_EditText_OcoDiscQty.SetScripInfo(CurrentScrip.ScripInfo);
                triggerOrderWin.OcoTriggerPriceBox.SetScripInfo(CurrentScrip.ScripInfo);
                Token = scrip.Token;
                // If the scrip's exchange differs from the current one, this runs the Exchange
                // setter's full reload and resets the order type, product and duration selections.
                Exchange = scrip.Exchange;
                Symbol = scrip.Trading_Symbol;
            }
            else// Clear the screip details
            {
                triggerOrderWin.QuantityBox.SetScripInfo(null);
                triggerOrderWin.PriceBox.SetScripInfo(null);
                triggerOrderWin.UC_EditText_DiscQty.SetScripInfo(null);
                triggerOrderWin.TriggerPriceBox.SetScripInfo(null);
                triggerOrderWin.OcoQuantityBox.SetScripInfo(null);
                triggerOrderWin.OcoPriceBox.SetScripInfo(null);
                triggerOrderWin.UC_EditText_OcoDiscQty.SetScripInfo(null);
                triggerOrderWin.OcoTriggerPriceBox.SetScripInfo(null);
                Token = string.Empty;
            }
            triggerOrderWin.UC_EditText_DiscQty.Text = "0";
            triggerOrderWin.UC_EditText_OcoDiscQty.Text = "0";
        }
        /// <summary>
        /// Syncs the client search and participant list with the client currently selected in the
        /// search, for the current exchange.
        /// </summary>
        internal void Mm_LoadAlertWindow()
        {
            string accId = triggerOrderWin.ClientSearch.__getSelectedViewId();
            triggerOrderWin.ClientSearch.SetClientId(accId, Exchange);
            SetPcodeList(Exchange, accId, null);
        }

        /// <summary>
        /// Process msges to Alert
        /// </summary>
        public void ProcessProtoMsg(IExtensible Msg, bool isReplayMsg, byte[] RawData, byte[] TcpMsg)
        {
            // Handling runs on the UI thread through the synchronous Dispatcher.Invoke, because it
            // reads view-model state and writes log messages.
            Application.Current.Dispatcher.Invoke(delegate
            {
                // When isReplayMsg is true, the TCP bytes are checked for an error code, and a
                // replacement also refreshes the alert book. IsReplace is read when the reply
                // arrives, not when the request was sent.
                if (isReplayMsg)
                {
                    NorenUtils.CheckForErrCode(TcpMsg, "Trigger Place Order");
                    if (IsReplace)
                    {
                        NorenStores.triggerOrderBookViewModel?.RequestAllAlertBook();
                    }
                }
                else
                {

                    // Other messages are only logged, and only when they are an OiStatus: a debug
                    // line with the status and, when present, the alert id.
                    if (Msg is OiStatus OiStatus)
                    {
                        string Msg2 = "Order Status : " + OiStatus.OI_STATUS;
                        if (!string.IsNullOrEmpty(OiStatus.OiId))
                        {
                            Msg2 += " ,  OiId : " + OiStatus.OiId;
                        }
                        UFT_Helper.ShowLogMessage(Msg2, "Trigger Place Order", NorenConstants.LogMsgType.Debug);
                    }
                }
            });
        }

        /// <summary>
        /// Restores the window after a submission that kept it open. It shows the default button,
        /// then focuses and clears either the price box or the quantity box, depending on
        /// FocusPriceKey, which defaults to the price box.
        /// </summary>
        void ResetOrderWindow()
        {
            bShowDefaultBtn = true;
            UTF_EditBox edtTxt = NorenStores.settingsStore.GetValue(UFTConstants.FocusPriceKey, true) ? triggerOrderWin.PriceBox : triggerOrderWin.QuantityBox;
            System.Windows.Input.FocusManager.SetFocusedElement(triggerOrderWin.OrderEntry, edtTxt);
            System.Windows.Input.Keyboard.Focus(edtTxt);
            edtTxt.Clear();
        }
    }
}
