/*
 * A view model for a manual-fill window that fills a Blu basket order or one of its line orders. A
 * caller first passes the window to UpdateOrderEntryWin, then loads a row with
 * SetValuesFromSelectedBluRow or SetValuesFromSelectedLineRow, which copy the row into bound
 * properties and set IsFromLineBook. The create command reads that flag and calls
 * CreateManualFillFromBlu or CreateManualFillFromLine, which validate, build a BasketOrderParams
 * and send it through BluOrdBroker. Setting Exchange resets the order type, duration, user and
 * dealer list, so the loaders set it before the fields that depend on it. After sending,
 * CloseOrderEntryWin either closes the window or reloads the PRO list and moves focus.
 */
using MilaBex;
using NorenBluApi;
using SyreVex;
using OmsProtos;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Media;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// Almost every property setter returns early when the new value equals the old one, and
    /// otherwise stores it and raises OnPropertyChanged, so bindings refresh only on a real change.
    /// Most methods reach researchWin's controls without a null check, so they need
    /// UpdateOrderEntryWin to have run first.
    /// </summary>
    public sealed class BluManualFillViewModel : BaseWinViewModel
    {
        /// <summary>
        /// Client mode is on by default. IsCli and IsPro are separate fields, and Validation tests
        /// IsCli first, so while IsCli is true the PRO code check is skipped.
        /// </summary>
        private bool _isCli = true;
        private bool _isPro;
        private ObservableCollection<string> _exchpcodelist;
        private string _exch_pcode = string.Empty;
        private string _price;
        private bool _isbuy;
        private bool _enablecreatebasketbtn;
        /// <summary>
        /// Starts with the buy colour. SetDefaultsForTransactionBuySell switches it between the buy
        /// and sell colours.
        /// </summary>
        private System.Windows.Media.Brush _oE_Color = UFTConstants.BuyColor;

        private RelayCommand _cmdCreateManualFill;
        private RelayCommand _cmdMinimizeOE;
        private RelayCommand _cmdCloseOE;

        /// <summary>
        /// Set by SetValuesFromSelectedBluRow and cleared by SetDefaultValues. The Blu create path,
        /// its price bound and the window title read it without a null check.
        /// </summary>
        public BluBookItem SelectedBluItem;
        /// <summary>
        /// The line-book counterpart of SelectedBluItem. CreateManualFillFromLine,
        /// ValidationFromLineBook and the line-book title read it.
        /// </summary>
        public LineBookItem SelectedLineItem;

        /// <summary>
        /// The exchange list starts with the all-exchanges entry, followed by the user's segments.
        /// The durations are DAY then IOC, and the first one becomes the default wherever a
        /// duration is reset. Only the create command is built here, because minimize and close
        /// need the window, which arrives later.
        /// </summary>
        public BluManualFillViewModel()
        {
            EnabledExch = new List<string>();
            EnabledExch.Add(NorenConstants.EnabledExchangesAll);
            EnabledExch.AddRange(NorenStores.userData.UserExchSegs);

            OrderDurations = new List<string>();
            OrderDurations.Add(NorenConstants.OrderDurationDAY);
            OrderDurations.Add(NorenConstants.OrderDurationIOC);

            ExchPcodeList = new ObservableCollection<string>();
            cmdCreateManualFill = new RelayCommand(CreateManualFill);
        }

        /// <summary>
        /// Raises a change notification so that a view bound before the command was assigned still
        /// picks it up.
        /// </summary>
        public RelayCommand cmdCreateManualFill
        {
            get { return _cmdCreateManualFill; } 
            set 
            {
                if (Equals(_cmdCreateManualFill, value)) return;
                _cmdCreateManualFill = value;
                OnPropertyChanged("cmdCreateManualFill");
            } 
        }

        /// <summary>
        /// Assigned in UpdateOrderEntryWin, so it stays null until a window is supplied.
        /// </summary>
        public RelayCommand cmdMinimizeOE
        {
            get { return _cmdMinimizeOE; } 
            set 
            {
                if (Equals(_cmdMinimizeOE, value)) return;
                _cmdMinimizeOE = value;
                OnPropertyChanged("cmdMinimizeOE");
            } 
        }

        public RelayCommand cmdCloseOE
        {
            get { return _cmdCloseOE; } 
            set 
            {
                if (Equals(_cmdCloseOE, value)) return;
                _cmdCloseOE = value;
                OnPropertyChanged("cmdCloseOE");
            } 
        }
        /// <summary>
        /// Public field holding the window this view model drives. Nearly every method reads its
        /// controls.
        /// </summary>
        public BluManualFillWin researchWin;
        /// <summary>
        /// Must be called before SetDefaultValues, the row loaders or any create path, since all of
        /// them use researchWin. It also builds the minimize and close commands, which act on this
        /// window.
        /// </summary>
        public void UpdateOrderEntryWin(BluManualFillWin win)
        {
            researchWin = win;

            cmdMinimizeOE = new RelayCommand(Minimize);
            cmdCloseOE = new RelayCommand(Close);
        }

        public bool IsCli
        {
            get { return _isCli; }

            set
            {
                if (_isCli == value) return;
                _isCli = value;
                OnPropertyChanged("IsCli");
            }
        }

        public bool IsPro
        {
            get { return _isPro; }

            set
            {
                if (_isPro == value) return;
                _isPro = value;
                OnPropertyChanged("IsPro");
            }
        }

        /// <summary>
        /// The Exchange setter replaces the whole collection on each exchange change. Items are not
        /// edited in place.
        /// </summary>
        public ObservableCollection<string> ExchPcodeList
        {
            get
            {
                return _exchpcodelist;
            }
            set
            {
                if (Equals(_exchpcodelist, value)) return;

                _exchpcodelist = value;
                OnPropertyChanged("ExchPcodeList");
            }
        }

        /// <summary>
        /// Holds the PRO dealer code. The Exchange setter defaults it to the first dealer, and the
        /// row loaders overwrite it with the row's account when the row is not a customer row.
        /// </summary>
        public string Exch_Pcode
        {
            get
            {
                return _exch_pcode;
            }
            set
            {
                if (string.Equals(_exch_pcode, value, System.StringComparison.Ordinal)) return;
                _exch_pcode = value;
                OnPropertyChanged("Exch_Pcode");
            }
        }

        /// <summary>
        /// Kept as text. CreateManualFillFromBlu parses it with Double.Parse, while the line path
        /// and the price conversions use the MilaBex converters.
        /// </summary>
        public string Price
        {
            get
            {
                return _price;
            }
            set
            {
                if (string.Equals(_price, value, System.StringComparison.Ordinal)) return;
                _price = value;
                OnPropertyChanged("Price");
            }
        }

        public bool IsBuy
        {
            get { return _isbuy; }

            set
            {
                if (_isbuy == value) return;
                _isbuy = value;
                OnPropertyChanged("IsBuy");
            }
        }

        public bool EnableCreateBasketBtn
        {
            get { return _enablecreatebasketbtn; }

            set
            {
                if (_enablecreatebasketbtn == value) return;
                _enablecreatebasketbtn = value;
                OnPropertyChanged("EnableCreateBasketBtn");
            }
        }

        public System.Windows.Media.Brush OE_Color
        {
            get
            {
                return _oE_Color;
            }
            set
            {
                if (Equals(_oE_Color, value)) return;
                _oE_Color = value;
                OnPropertyChanged("OE_Color");
            }
        }

        /// <summary>
        /// Public field, so writing it directly skips the setter's label update and change
        /// notification.
        /// </summary>
        public string _qty = NorenConstants.DefaultPrice;

        /// <summary>
        /// A null value is ignored. Each accepted value also rebuilds QtyLabel from the scrip's
        /// unit text.
        /// </summary>
        public string Qty
        {
            get { return _qty; }
            set
            {
                if (string.Equals(_qty, value, System.StringComparison.Ordinal)) return;
                if (value == null) return;
                // Any exception thrown while building the label is swallowed. By then _qty has
                // already been stored and the change has been announced, so only the label keeps
                // its old text.
                try
                {
                    _qty = value;
                    OnPropertyChanged("Qty");
                    if (!IsFromLineBook)
                    {
                        QtyLabel = NorenStores.settingsStore.scripUnitText(CurrentScrip?.UnitText);
                    }

                    else
                    {
                        // In line-book mode the label is the unit text followed by the quantity
                        // still left. For example, with AvailableQty 100 and Qty "30", the label
                        // ends in 70.
                        QtyLabel = NorenStores.settingsStore.scripUnitText(CurrentScrip?.UnitText) + (AvailableQty - MilaBex.UFT_Convertor.GetLongValue(_qty));
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Set from the scrip in UpdateScripInformation. It is passed with Exchange to
        /// scripSearchBox.SetScrip when the buy or sell defaults are applied.
        /// </summary>
        private string _token = string.Empty;

        public string Token
        {
            get { return _token; }
            set
            {
                if (string.Equals(_token, value, System.StringComparison.Ordinal)) return;
                _token = value;
                OnPropertyChanged("Token");
            }
        }

        /// <summary>
        /// The line order's unfilled quantity, Qtytofill minus AllocatedQty. ValidationFromLineBook
        /// uses it as the upper bound on Qty.
        /// </summary>
        private long _availableqty;

        public long AvailableQty
        {
            get { return _availableqty; }
            set
            {
                if (_availableqty == value) return;
                _availableqty = value;
                OnPropertyChanged("AvailableQty");
            }
        }

        private string _qtylabel = NorenConstants.QtyLabel;

        public string QtyLabel
        {
            get { return _qtylabel; }
            set
            {
                if (string.Equals(_qtylabel, value, System.StringComparison.Ordinal)) return;
                _qtylabel = value;
                OnPropertyChanged("QtyLabel");
            }
        }

        /// <summary>
        /// Set to the same remaining quantity as AvailableQty by SetValuesFromSelectedLineRow,
        /// after first being zeroed there.
        /// </summary>
        private long _bluqty;

        public long BluQty
        {
            get { return _bluqty; }
            set
            {
                if (_bluqty == value) return;
                _bluqty = value;
                OnPropertyChanged("BluQty");
            }
        }

        /// <summary>
        /// Set by UpdateScripInformation. Its unit text feeds QtyLabel, and Validation uses it for
        /// price and tick-size checks.
        /// </summary>
        private MarketWatchItem _currentscrip;

        public MarketWatchItem CurrentScrip
        {
            get { return _currentscrip; }
            set
            {
                if (Equals(_currentscrip, value)) return;
                _currentscrip = value;
                OnPropertyChanged("CurrentScrip");
            }
        }

        /// <summary>
        /// Chooses the create and validation path, how QtyLabel is built and whether the title
        /// shows the line id or the basket id.
        /// </summary>
        private bool _isfromlinebook;

        public bool IsFromLineBook
        {
            get { return _isfromlinebook; }
            set
            {
                if (_isfromlinebook == value) return;
                _isfromlinebook = value;
                OnPropertyChanged("IsFromLineBook");
            }
        }

        /// <summary>
        /// Each read asks userData for a fresh list. SetDefaultsForTransactionBuySell searches it
        /// with Find, which gives null if the wanted entry is missing.
        /// </summary>
        public List<string> TransTypes
        {
            get
            {
                return NorenStores.userData.GetTransTypes(string.Empty);
            }
        }

        /// <summary>
        /// Replaced with a fill title carrying the basket or line order id when the buy or sell
        /// defaults are applied.
        /// </summary>
        private string _windowtitle = NorenConstants.ManualFillTitle;

        public string WindowTitle
        {
            get { return _windowtitle; }
            set
            {
                if (string.Equals(_windowtitle, value, System.StringComparison.Ordinal)) return;
                _windowtitle = value;
                OnPropertyChanged("WindowTitle");
            }
        }

        /// <summary>
        /// Rebuilt from userData for the current exchange each time Exchange changes.
        /// </summary>
        private ObservableCollection<string> _types;
        public ObservableCollection<string> OrderTypes
        {
            get { return _types; }
            set
            {
                if (Equals(_types, value)) return;
                _types = value;
                OnPropertyChanged("OrderTypes");
            }
        }

        /// <summary>
        /// Copied from the Blu row and sent in the Blu path only. CreateManualFillFromLine does not
        /// set it on the request.
        /// </summary>
        private string _clordid = string.Empty;
        public string ClOrdId
        {
            get { return _clordid; }
            set
            {
                if (string.Equals(_clordid, value, System.StringComparison.Ordinal)) return;
                _clordid = value;
                OnPropertyChanged(nameof(ClOrdId));
            }
        }

        private string _orgclordid = string.Empty;
        public string OrgClOrdId
        {
            get { return _orgclordid; }
            set
            {
                if (string.Equals(_orgclordid, value, System.StringComparison.Ordinal)) return;
                _orgclordid = value;
                OnPropertyChanged(nameof(OrgClOrdId));
            }
        }
        private List<string> _enabledexch;
        public List<string> EnabledExch
        {
            get { return _enabledexch; }
            set
            {
                if (Equals(_enabledexch, value)) return;
                _enabledexch = value;
                OnPropertyChanged("EnabledExch");
            }
        }

        /// <summary>
        /// Public backing field. Writing it directly skips the cascade in the Exchange setter.
        /// </summary>
        public string _exchange;
        /// <summary>
        /// A null value is ignored, but an empty string is accepted and still runs the cascade. The
        /// cascade resets the order type to the first type for the exchange, the duration to the
        /// first duration, the user to the logged-in user, and the PRO code to the first dealer.
        /// Because of this, callers must set any of those fields after Exchange.
        /// </summary>
        public string Exchange
        {
            get { return _exchange; }
            set
            {
                if (string.Equals(_exchange, value, System.StringComparison.Ordinal)) return;

                if (value == null) return;
                try
                {
                    _exchange = value;
                    OnPropertyChanged("Exchange");
                    // The order types come from the regular order mode for this exchange. Their
                    // order decides the default picked just below.
                    OrderTypes = new ObservableCollection<string>(NorenStores.userData.GetOrderTypes(UFTConstants.OrderMode.Regular, _exchange, string.Empty));

                    if (OrderTypes.Count > 0)
                    {
                        SelectedOrderType = OrderTypes[0];
                    }
                    
                    if (OrderDurations.Count > 0)
                    {
                        SelectedOrdDur = OrderDurations[0];
                    }

                     // Overwrites any earlier user choice. This is why the row loaders set
                     // SelectedUser only after Exchange.
                     SelectedUser = NorenStores.userData.LoggedInUser;
                    if (_exchange == NorenConstants.EnabledExchangesAll)
                    {
                        ExchPcodeList = NorenStores.entityStore.GetDealers(NorenConstants.EnabledExchangesAll);
                    }
                    else
                    {
                        ExchPcodeList = NorenStores.entityStore.GetDealers(_exchange);
                    }

                    // When no dealers come back, Exch_Pcode keeps whatever value it had before.
                    if (ExchPcodeList.Count>0)
                    {
                        Exch_Pcode = ExchPcodeList[0];
                    }
                }
                catch { }
            }
        }

        private List<string> _orderDurations;
        public List<string> OrderDurations
        {
            get { return _orderDurations; }
            set
            {
                if (Equals(_orderDurations, value)) return;
                _orderDurations = value;
                OnPropertyChanged("OrderDurations");
            }
        }

        private string _selectedOrdDur;
        public string SelectedOrdDur
        {
            get { return _selectedOrdDur; }
            set
            {
                if (string.Equals(_selectedOrdDur, value, System.StringComparison.Ordinal)) return;
                _selectedOrdDur = value;
                OnPropertyChanged("SelectedOrdDur");
            }
        }

        private string _selectedOrderType;
        public string SelectedOrderType
        {
            get { return _selectedOrderType; }
            set
            {
                if (string.Equals(_selectedOrderType, value, System.StringComparison.Ordinal)) return;
                _selectedOrderType = value;
                OnPropertyChanged("SelectedOrderType");
            }
        }

        /// <summary>
        /// Each read returns userData's user list. The setter keeps nothing and only raises the
        /// notification, so bindings read the store's list again.
        /// </summary>
        public ObservableCollection<string> EnabledUser
        {
            get
            {
                return NorenStores.userData.get_UserList();
            }
            set
            {
                if (Equals(EnabledUser, value)) return;
                OnPropertyChanged("EnabledUser");
            }
        }

        private string _selectedUser;
        public string SelectedUser
        {
            get { return _selectedUser; }
            set
            {
                if (string.Equals(_selectedUser, value, System.StringComparison.Ordinal)) return;
                _selectedUser = value;
                OnPropertyChanged("SelectedUser");
            }
        }

        private string _transType;
        public string TransType
        {
            get { return _transType; }
            set
            {
                if (string.Equals(_transType, value, System.StringComparison.Ordinal)) return;
                _transType = value;
                OnPropertyChanged("TransType");
            }
        }

        private string _accountId;
        public string AccountId
        {
            get { return _accountId; }
            set
            {
                if (string.Equals(_accountId, value, System.StringComparison.Ordinal)) return;
                _accountId = value;
                OnPropertyChanged("AccountId");
            }
        }

        /// <summary>
        /// The create command's target. It goes through CreateFillFromBook, which picks the path
        /// from IsFromLineBook.
        /// </summary>
        private void CreateManualFill()
        {
            CreateFillFromBook();
        }

        /// <summary>
        /// Minimize and Close act directly on the window passed to UpdateOrderEntryWin.
        /// </summary>
        private void Minimize()
        {
            researchWin.WindowState = System.Windows.WindowState.Minimized;
        }

        private void Close()
        {
            researchWin.Close();
        }

        /// <summary>
        /// Whichever row loader ran last decides the path, because each one sets IsFromLineBook.
        /// </summary>
        public void CreateFillFromBook()
        {
            if (IsFromLineBook)
            {
                CreateManualFillFromLine();
                return;
            }
            CreateManualFillFromBlu();
        }

        /// <summary>
        /// Builds and sends a manual fill for the basket order in SelectedBluItem. It returns
        /// without a message when no scrip is selected in the search box, and does nothing more
        /// when Validation fails.
        /// </summary>
        public void CreateManualFillFromBlu()
        {
            BasketOrderParams omsParams;
            ScripData scrip = null;
            scrip = researchWin.scripSearchBox.GetSelectedItem()?.ScripInfo;
            if (scrip == null) return; 
            if (Validation())
            {
                MarketWatchItem mwScripInfo = researchWin.scripSearchBox.GetSelectedItem();
                omsParams = new OmsProtos.BasketOrderParams();
                // The bound check applies to every row price type except market, stop-loss and MIT
                // market. It compares against the row's PriceType, not the type chosen in the
                // window.
                if (SelectedBluItem.PriceType != NorenConstants.PriceTypeMarket 
                    && SelectedBluItem.PriceType != NorenConstants.PriceTypeStoploss 
                    && SelectedBluItem.PriceType != NorenConstants.PriceTypeMITMarket)
                {
                    // A buy may not be priced above the row's price to fill. For example, with a
                    // row price of 100 and an entry of 101, an error is shown, the price box is
                    // reset to 100 and nothing is sent.
                    if (TransType == NorenConstants.TransactionTypeBuy && Double.Parse(Price) > SelectedBluItem.PriceTofill)
                    {
                        UFT_Helper.ShowMessageBox(researchWin, $"{NorenConstants.Error}!", NorenConstants.EntPriceLessThanBlu + SelectedBluItem.PriceTofill, MilaBex.NorenConstants.IconType.Error);
                        researchWin.txt_Price.Text = SelectedBluItem.PriceTofill.ToString();
                        return;
                    }
                    else if (TransType == NorenConstants.TransactionTypeSell && Double.Parse(Price) < SelectedBluItem.PriceTofill)
                    {
                        UFT_Helper.ShowMessageBox(researchWin, $"{NorenConstants.Error}!", NorenConstants.EntPriceGreaterThanBlu + SelectedBluItem.PriceTofill, MilaBex.NorenConstants.IconType.Error);
                        researchWin.txt_Price.Text = SelectedBluItem.PriceTofill.ToString();
                        return;
                    }
                }
                // Applies roles and privileges to the new request before any of the order fields
                // are filled in.
                DataValidator.set_Valid_Roles_And_Privillages(omsParams);
                // Any TransType other than the buy entry, including null, maps to the sell action.
                omsParams.TransType = TransType == NorenConstants.TransactionTypeBuy ? NorenConstants.OrderActionTypeBuy : NorenConstants.OrderActionTypeSell;
                omsParams.PriceType = SelectedOrderType.ToString();
                omsParams.OrdSrc = OmsEnums.OrderSource.T.ToString();
                // The basket id is stored as a string on the row and parsed to an unsigned 64-bit
                // value here.
                omsParams.BasketOrderId = UInt64.Parse(SelectedBluItem.BasketOrdId);
                omsParams.BasketInitiatorUserId = NorenStores.userData.LoggedInUser;
                omsParams.AcctId = AccountId;
                omsParams.UserId = NorenStores.userData.LoggedInUser;
                omsParams.BasketOwnerUserId = SelectedUser.ToString();
                omsParams.OrdRemarks = researchWin.txt_Remarks.Text;
                omsParams.ClOrdId = ClOrdId;
                omsParams.OrgClOrdId = OrgClOrdId;
                // For a client account, the dealer code is looked up from the exchange and the
                // account. When the lookup gives an empty value, ResetCpCode is called instead of
                // storing it.
                if (IsCli)
                {
                    omsParams.CpCode = NorenStores.entityStore.GetDealer(Exchange, omsParams.AcctId);
                    if (string.IsNullOrEmpty(omsParams.CpCode))
                        omsParams.ResetCpCode();
                }
                // The create button stays disabled until SetDefaultsForTransactionBuySell enables
                // it again when the next row is loaded.
                EnableCreateBasketBtn = false;
                omsParams.TradingSymbol = mwScripInfo.Trading_Symbol;
                omsParams.ExchSeg = Exchange;
                // The Blu path takes the quantity from the editor's own value. The line path
                // converts the Qty string instead.
                omsParams.QtyToFill = researchWin.ManualFillEnterQtyEditor.GetQtyValue();
                if (!string.IsNullOrEmpty(Price))
                {
                    // PriceToFill is the converted price. FillAvgPrice is the typed digits as an
                    // integer, with FillAvgPricePrecision giving the number of decimals.
                    omsParams.PriceToFill = MilaBex.PriceConvertor.ConvertRupeesToPaisa(Price, scrip);
                    // The decimal count is the number of characters after the separator. For
                    // example, 123.45 gives 2, so FillAvgPrice is 12345 with precision 2. With no
                    // separator, IndexOf gives -1, so the whole string is counted: "150" gives 3,
                    // and FillAvgPrice is 150000 with precision 3, which is still 150.
                    var decPoints = (Price.Substring(Price.IndexOf(NorenConstants.DecimalSeparator) + 1).Length);
                    omsParams.FillAvgPrice = (UFT_Convertor.DblToLongValue(UFT_Convertor.GetDoubleValue(Price) * Math.Pow(10, decPoints)));
                    omsParams.FillAvgPricePrecision = decPoints;
                }
                
                // The all-exchanges entry is sent as the equity segment. Any other exchange takes
                // its segment from the selected scrip.
                if (Exchange == NorenConstants.EnabledExchangesAll)
                {
                    omsParams.Segment = NorenConstants.Equity;
                }
                else
                {
                    omsParams.Segment = scrip.Segment;
                }
                // The accepted-action handler from NorenBlu_Handler is passed along with the
                // request as the callback.
                NorenBluApi.BluOrdBroker.BluManualFillBasket(NorenStores.NorenBlu_Handler.FHandle_Blu_CreateModifyBlueLog_Action_Accepted, omsParams);
                // The key is built from the basket id alone, and the flag is true. The line path
                // builds its key from both the basket and line ids and passes false.
                NorenStores.bluStore.SetQtyPriceForNextOrder($"{NorenConstants.BasketOrderIDColon}{SelectedBluItem.BasketOrdId}", true);
                CloseOrderEntryWin();
            }
        }

        public void CloseOrderEntryWin()
        {
            // If the close-on-place setting is on, the window closes. Otherwise it stays open, the PRO
            // list is reloaded, and focus is set after a 150 ms dispatch delay.
            if (UFT_Helper.IsCloseOnOrderPlace())
            {
                researchWin.txt_Price.Text = string.Empty;
                researchWin.Close();
                return;
            }
            // The account id that FillBlockedPROs returns is not used here, although
            // SetDefaultValues uses it.
            NorenStores.entityStore.FillBlockedPROs();
            UFT_Helper.RunOnStaThreadWhenReady(150, SetFocus);
        }

        /// <summary>
        /// Resets the form to its defaults and clears both selected rows. It uses researchWin, so
        /// the window must already be set.
        /// </summary>
        public void SetDefaultValues()
        {
            Price = NorenConstants.DefaultPrice;
            // Qty is set before the rows are cleared, so if IsFromLineBook is still true, the
            // label is built from the previous AvailableQty.
            Qty = NorenConstants.DefaultQty;
           // Runs the Exchange cascade with an empty exchange, so the order types and dealers are
           // reloaded for that value.
           Exchange = string.Empty;
            SelectedBluItem = null;
            SelectedLineItem = null;
            AccountId = researchWin.clientSearchBox.__getSelectedViewId();
            // When the client box gives no account and the entity store has unsubscribed clients,
            // the account comes from the return value of FillBlockedPROs.
            if (string.IsNullOrEmpty(AccountId) && NorenStores.entityStore != null && NorenStores.entityStore.GetUnsubscribedClients().Count > 0)
            {
                AccountId = NorenStores.entityStore.FillBlockedPROs();
            }
            if (OrderDurations.Count > 0)
            {
                SelectedOrdDur = OrderDurations[0];
            }

            // When the store's user list is empty, the logged-in user is added to that same
            // collection and selected.
            if (EnabledUser.Count == 0)
            {
                EnabledUser.Add(NorenStores.userData.LoggedInUser);
                SelectedUser = NorenStores.userData.LoggedInUser; 
            }
        }

        /// <summary>
        /// Copies a Blu row into the form and returns true. A null row returns false and changes
        /// nothing. The order of steps matters: scrip info first, then the Exchange cascade, then
        /// the row's own values, which overwrite the cascade defaults.
        /// </summary>
        public bool SetValuesFromSelectedBluRow(BluBookItem SelectedBluRow)
        {
            if (SelectedBluRow == null) return false;
            SelectedBluItem = SelectedBluRow;

            // Sets CurrentScrip and Token, which SetDefaultsForTransactionBuySell later passes to
            // the scrip search box.
            UpdateScripInformation(SelectedBluRow.ScripInfo);

            // Clearing Exchange first makes the setter see a change, so the cascade runs even when
            // the row's exchange matches the current one.
            Exchange = string.Empty;
            Exchange = SelectedBluRow.ExchSeg;
            // This row value is overwritten just below by Spread or Limit.
            SelectedOrderType = SelectedBluRow.PriceType;
            Price = SelectedBluRow.PriceTofill.ToString();
            SelectedUser = SelectedBluRow.BktOwnUserId;
            SelectedOrdDur = SelectedBluRow.OrderDur;
            researchWin.ManualFillEnterQtyEditor.IsEnabled = true;
            AccountId = SelectedBluRow.AccId;
            // The quantity starts at the row's unallocated quantity.
            Qty = SelectedBluRow.UnAllocatedQty.ToString();
            // Sets a fixed label, replacing whatever the Qty setter built from a possibly stale
            // line-book state.
            QtyLabel = "Qty";
            if (SelectedBluRow?.ScripInfo?.ScripInfo?.OptionType == NorenConstants.Spread)
            {
                SelectedOrderType = NorenConstants.Spread;
            }
            else
            {
                SelectedOrderType = NorenConstants.PriceTypeLimit;
            }
            // Must be false before the defaults run, so the title uses the basket id and the
            // create command takes the Blu path.
            IsFromLineBook = false;
            ClOrdId = SelectedBluRow.ClOrdId;
            OrgClOrdId = SelectedBluRow.OrgClOrdId;

            if (SelectedBluRow.TransType == NorenConstants.TransactionTypeBuy)
                IsBuy = true;
            else IsBuy = false;
            // This call clears the client search box, so the client account is restored only after
            // it, in the branch below.
            SetDefaultsForTransactionBuySell(IsBuy ? UFTConstants.TransactionType.Buy : UFTConstants.TransactionType.Sell);
            // A row whose CustFirm matches the customer type becomes a client fill on its account.
            // Any other row becomes a PRO fill, using its account as the PRO code.
            if (SelectedBluRow.CustFirm == MilaBex.NorenConstants.CustomerType.Customer.ToString())
            {
                IsCli = true;
                researchWin.clientSearchBox.SetAccount(SelectedBluRow.AccId, false, string.Empty);
            }
            else
            {
                IsPro = true;
                Exch_Pcode = SelectedBluRow.AccId;
            }
            researchWin.ManualFillEnterQtyEditor.Focus();
            return true;
        }

        /// <summary>
        /// Sets the colour, the IsBuy flag, the create button and TransType for the given side. It
        /// also resets the client and scrip search boxes and sets the window title. The title reads
        /// SelectedLineItem or SelectedBluItem depending on IsFromLineBook, so the matching row
        /// must already be set.
        /// </summary>
        public void SetDefaultsForTransactionBuySell(UFTConstants.TransactionType tranType)
        {
            switch (tranType)
            {
                case UFTConstants.TransactionType.Buy:
                    {
                        OE_Color = UFTConstants.BuyColor;
                        IsBuy = true;
                        EnableCreateBasketBtn = true;
                        TransType = TransTypes.Find(x => x == NorenConstants.TransactionTypeBuy);

                        if (researchWin != null)
                        {
                            // Clears the client account. The row loaders set it again after this
                            // call for customer rows.
                            researchWin.clientSearchBox.SetAccount(string.Empty, false, string.Empty);
                            researchWin.DisableExchangeContainerWhenOptionsOrFutures(false);
                            researchWin.scripSearchBox.SetScrip(Exchange, Token, false);
                        }
                        // Line-book fills carry the line order id in the title. Otherwise the
                        // basket order id is used.
                        if (IsFromLineBook)
                        {
                            WindowTitle = NorenConstants.QtyToFillLineOrderID + SelectedLineItem.LineOrdId;
                            return;
                        }
                        WindowTitle = NorenConstants.QtyToFillOrderID + SelectedBluItem.BasketOrdId;
                        break;
                    }
                case UFTConstants.TransactionType.Sell:
                    {
                        OE_Color = UFTConstants.SellColor;
                        IsBuy = false;
                        // Only the sell branch disables the exchange combo box.
                        researchWin.cmbExchange.IsEnabled = false;
                        EnableCreateBasketBtn = true;
                        TransType = TransTypes.Find(x => x == NorenConstants.TransactionTypeSell);

                        if (researchWin != null)
                        {
                            researchWin.clientSearchBox.SetAccount(string.Empty, false, string.Empty);
                            researchWin.DisableExchangeContainerWhenOptionsOrFutures(false);
                            researchWin.scripSearchBox.SetScrip(Exchange, Token, false);
                        }
                        if (IsFromLineBook)
                        {
                            WindowTitle = NorenConstants.QtyToFillLineOrderID + SelectedLineItem.LineOrdId;
                            return;
                        }
                        WindowTitle = NorenConstants.QtyToFillOrderID + SelectedBluItem.BasketOrdId;
                        break;
                    }
            }
        }

        /// <summary>
        /// Copies a line row into the form, using its unfilled quantity, and returns true. A null
        /// row returns false. The order of steps follows the Blu loader, with the Exchange cascade
        /// running before the row's own values.
        /// </summary>
        public bool SetValuesFromSelectedLineRow(LineBookItem SelectedLineRow)
        {
            if (SelectedLineRow == null) return false;
            SelectedLineItem = SelectedLineRow;
            BluQty = 0;
            UpdateScripInformation(SelectedLineRow.ScripInfo);
            Exchange = string.Empty;
            Exchange = SelectedLineRow.ExchSeg;
            SelectedOrderType = SelectedLineRow.PriceType;
            Price = SelectedLineRow.PriceTofill.ToString();
            SelectedUser = SelectedLineRow.BktOwnUserId;
            SelectedOrdDur = SelectedLineRow.OrderDur;
            researchWin.ManualFillEnterQtyEditor.IsEnabled = true;
            // The remaining quantity is Qtytofill minus AllocatedQty. For example, 500 minus 200
            // gives a Qty of "300", and also sets BluQty and AvailableQty to 300.
            long qty = SelectedLineRow.Qtytofill - SelectedLineRow.AllocatedQty;
            Qty = qty.ToString();
            BluQty = qty = SelectedLineRow.Qtytofill - SelectedLineRow.AllocatedQty;
            AvailableQty = qty;
            string str = NorenStores.settingsStore.scripUnitText(CurrentScrip?.UnitText);
            // The label uses the editor's current text. For example, with AvailableQty 300 and the
            // editor showing 300, the label is the unit text followed by 0.
            qty = AvailableQty - MilaBex.UFT_Convertor.GetLongValue(researchWin.ManualFillEnterQtyEditor.Text);
            QtyLabel = (str + qty);

            if (SelectedLineRow.ScripInfo?.ScripInfo?.OptionType == NorenConstants.Spread)
            {
                SelectedOrderType = NorenConstants.Spread;
            }
            else
            {
                SelectedOrderType = NorenConstants.PriceTypeLimit;
            }

            if (SelectedLineRow.TransType == NorenConstants.TransactionTypeBuy)
                IsBuy = true;
            else IsBuy = false;
            // Set before the defaults run, so the title uses the line order id and the create
            // command takes the line path.
            IsFromLineBook = true;
            SetDefaultsForTransactionBuySell(IsBuy ? UFTConstants.TransactionType.Buy : UFTConstants.TransactionType.Sell);
            if (SelectedLineRow.CustFirm == MilaBex.NorenConstants.CustomerType.Customer.ToString())
            {
                IsCli = true;
                researchWin.clientSearchBox.SetAccount(SelectedLineRow.AccId, false, string.Empty);
            }
            else
            {
                IsPro = true;
                Exch_Pcode = SelectedLineRow.AccId;
            }
            // The account is set after the client box and PRO code are handled.
            // CreateManualFillFromLine sends it as AcctId.
            AccountId = SelectedLineRow.AccId;
            researchWin.ManualFillEnterQtyEditor.Focus();
            return true;
        }

        /// <summary>
        /// Stores the scrip and passes its info to the quantity and price editors. It also sets
        /// Token, or clears the editors and Token when there is no scrip info.
        /// </summary>
        public void UpdateScripInformation(MarketWatchItem Scrip)
        {
            CurrentScrip = Scrip;
            if (CurrentScrip != null && CurrentScrip.ScripInfo != null)
            {
                this.researchWin.ManualFillEnterQtyEditor.SetScripInfo(CurrentScrip.ScripInfo);
                this.researchWin.txt_Price.SetScripInfo(CurrentScrip.ScripInfo);
                Token = Scrip.Token;
                // When both circuit limits are zero, the scrip is subscribed in MarketWatchStore
                // under this view model's hash code.
                if (CurrentScrip.Upper_Circuit == 0 && CurrentScrip.Lower_Circuit == 0)
                {
                    MarketWatchStore.UpdateSubscription(Scrip, GetHashCode(), true, true, false);
                }
            }
            else
            {
                this.researchWin.ManualFillEnterQtyEditor.SetScripInfo(null);
                this.researchWin.txt_Price.SetScripInfo(null);
                researchWin.ManualFillEnterQtyEditor.Focus();
                Token = string.Empty;
            }
        }

        /// <summary>
        /// Builds and sends a manual fill for the line order in SelectedLineItem. It does nothing
        /// when no scrip is selected or when ValidationFromLineBook fails.
        /// </summary>
        public void CreateManualFillFromLine()
        {
            BasketOrderParams omsParams;
            ScripData scrip = null;
            MarketWatchItem mwItem = researchWin.scripSearchBox.GetSelectedItem();
            if (mwItem != null)
            {
                scrip = mwItem.ScripInfo;
                if (ValidationFromLineBook())
                {
                    omsParams = new OmsProtos.BasketOrderParams();
                    DataValidator.set_Valid_Roles_And_Privillages(omsParams);
                    omsParams.TransType = TransType == NorenConstants.TransactionTypeBuy ? NorenConstants.OrderActionTypeBuy : NorenConstants.OrderActionTypeSell;
                    omsParams.AcctId = AccountId;
                    omsParams.UserId = NorenStores.userData.LoggedInUser;
                    // Both ids are parsed from the row's strings. The request carries the line
                    // owner and the line-priority execution mode, but not the basket owner or the
                    // client order ids.
                    omsParams.BasketOrderId = UInt64.Parse(SelectedLineItem.BasketOrdId);
                    omsParams.LineOwnerUserId = SelectedLineItem.LineOwnUserId;
                    omsParams.LineOrderId = UInt64.Parse(SelectedLineItem.LineOrdId);
                    omsParams.ExecutionMode = NorenConstants.BluLinePriority;
                    omsParams.PriceType = SelectedOrderType;
                    omsParams.OrdSrc = OmsEnums.OrderSource.T.ToString();
                    EnableCreateBasketBtn = false;
                    omsParams.TradingSymbol = mwItem.Trading_Symbol;
                    omsParams.ExchSeg = Exchange;
                    if(IsCli)
                    {
                        omsParams.CpCode = NorenStores.entityStore.GetDealer(Exchange, omsParams.AcctId);
                        if (string.IsNullOrEmpty(omsParams.CpCode))
                            omsParams.ResetCpCode();
                    }
                    // The typed quantity is turned into a number and then passed through
                    // GetActualQty with the scrip, unlike the Blu path, which reads the editor's
                    // value.
                    omsParams.QtyToFill = MilaBex.UFT_Convertor.GetActualQty(MilaBex.UFT_Convertor.GetLongValue(Qty), scrip);
                    if (!string.IsNullOrEmpty(Price))
                    {
                        omsParams.PriceToFill = MilaBex.PriceConvertor.ConvertRupeesToPaisa(Price, scrip);
                        var decPoints = (Price.Substring(Price.IndexOf(NorenConstants.DecimalSeparator) + 1).Length);
                        omsParams.FillAvgPrice = (UFT_Convertor.DblToLongValue(UFT_Convertor.GetDoubleValue(Price) * Math.Pow(10, decPoints)));
                        omsParams.FillAvgPricePrecision = decPoints;
                    }
                   
                    if (Exchange == NorenConstants.EnabledExchangesAll)
                    {
                        omsParams.Segment = NorenConstants.Equity;
                    }
                    else
                    {
                        omsParams.Segment = scrip.Segment;
                    }
                    NorenBluApi.BluOrdBroker.BluManualFillBasketLine(NorenStores.NorenBlu_Handler.FHandle_Blu_CreateLine_Action_Accepted, omsParams);
                    // The key joins the basket and line ids taken from the request that was just
                    // sent.
                    NorenStores.bluStore.SetQtyPriceForNextOrder($"{NorenConstants.BasketOrderIDColon}{omsParams.BasketOrderId.ToString()}{NorenConstants.LineOrderIDColon}{omsParams.LineOrderId.ToString()}", false);
                    CloseOrderEntryWin();
                }
            }
        }

        /// <summary>
        /// Runs the Blu-path checks in a fixed order and returns false at the first one that fails.
        /// The order is: client selection or PRO code, scrip, exchange, user, order type, quantity,
        /// limit price, spread tick size and tradability. Most failures show a message box, and
        /// some also move focus to the field at fault.
        /// </summary>
        public bool Validation()
        {
            ScripData scrip = null;
            bool isLimitPriceType = false;
            MarketWatchItem instrument = null;
            if (IsCli && !researchWin.clientSearchBox.ValidateSelection(researchWin))
            {
                return false;
            }
            else if (IsPro && string.IsNullOrEmpty(Exch_Pcode))
            {
                UFT_Helper.ShowMessageBox(researchWin, NorenConstants.Error, NorenConstants.PROAccountIdCanNotBeEmpty, MilaBex.NorenConstants.IconType.Error);
                return false;
            }
            else if (!(researchWin.scripSearchBox.Validate(researchWin, NorenConstants.SelectedItem)))
            {
                return false;
            }
            else if (string.IsNullOrEmpty(Exchange))
            {
                researchWin.cmbExchange.Focus();
                UFT_Helper.ShowMessageBox(researchWin, $"{NorenConstants.Error}!", NorenConstants.ProductExchangeCanNotBeEmtpyError, MilaBex.NorenConstants.IconType.Error);
                return false;
            }
            else if (string.IsNullOrEmpty(SelectedUser))
            {
                UFT_Helper.ShowMessageBox(researchWin, $"{NorenConstants.Error}!", NorenConstants.OEWin_UserIdEmptyError, MilaBex.NorenConstants.IconType.Error);
                return false;
            }
            if (string.IsNullOrEmpty(SelectedOrderType))
            {
                UFT_Helper.ShowMessageBox(researchWin, $"{NorenConstants.Error}!", NorenConstants.OEWin_OrderTypeEmptyError, MilaBex.NorenConstants.IconType.Error);
                return false;
            }
            instrument = researchWin.scripSearchBox.GetSelectedItem();
            scrip = instrument?.ScripInfo;
            // Every order type except market, spread and stop-loss counts as limit-like for the
            // price check below.
            if (SelectedOrderType != NorenConstants.PriceTypeMarket && SelectedOrderType != NorenConstants.Spread  && SelectedOrderType != NorenConstants.PriceTypeStoploss)
            {
                isLimitPriceType = true;
            }
            
            if (!DataValidator.ValidateQty(Qty.ToString(), scrip, researchWin.ManualFillEnterQtyEditor, researchWin, "Qty"))
            {
                return false;
            }
            
            if (SelectedOrderType == NorenConstants.PriceTypeLimit)
            {
                // A limit order first needs a valid price for the scrip. Only then are the price
                // box's text and CurrentScrip passed to ValidatePrice.
                if (!DataValidator.IsValidPrice(Price, scrip))
                {
                    researchWin.txt_Price.Focus();
                    UFT_Helper.ShowMessageBox(researchWin, NorenConstants.Error, NorenConstants.OEWin_LimitPriceNullOrZeroError, MilaBex.NorenConstants.IconType.Error);
                    return false;
                }
                else if (SelectedOrderType == NorenConstants.Spread || isLimitPriceType && !DataValidator.ValidatePrice(researchWin.txt_Price.Text, CurrentScrip, researchWin.txt_Price, null, "Price"))
                {
                    return false;
                }
            }
            // A spread whose price box holds anything other than the default price must be a
            // multiple of the scrip's tick size. The error message shows both the entered price
            // and the tick size.
            if (SelectedOrderType == NorenConstants.Spread && researchWin.txt_Price.Text != NorenConstants.DefaultPrice &&
                !DataValidator.CheckTickSize(researchWin.txt_Price.Text,CurrentScrip.ScripInfo, "Price",true))
            {
                string str = NorenConstants.PriceNotMultipleOfTickSize + researchWin.txt_Price.Text + NorenConstants.TickSizeEquals + CurrentScrip.ScripInfo.TickSize.ToString();
                researchWin.txt_Price.Focus();
                UFT_Helper.ShowMessageBox(researchWin, NorenConstants.Error, str, MilaBex.NorenConstants.IconType.Error);
                return false;
            }
            // The last check confirms that the instrument can be traded.
            if (!DataValidator.IsTradableInstrument(scrip, null))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs the line-path checks in order and returns false at the first failure. The order is:
        /// quantity bound and validity, limit price, the price bound against the line row, and
        /// price validation. These checks use the line row's scrip info rather than the search box
        /// selection.
        /// </summary>
        public bool ValidationFromLineBook()
        {
            bool isLimitPriceType = false;
            // The entered quantity may not exceed AvailableQty. If AvailableQty is 0, any
            // positive quantity fails this check.
            if (MilaBex.UFT_Convertor.GetLongValue(Qty) > AvailableQty)
            {
                UFT_Helper.ShowMessageBox(researchWin, $"{NorenConstants.Error}!", $"{NorenConstants.QtyToBeFilledCanNotBeGreaterThan}{AvailableQty}", MilaBex.NorenConstants.IconType.Error);
                return false;
            }
            else if (!DataValidator.ValidateQty(Qty.ToString(), SelectedLineItem.ScripInfo.ScripInfo, researchWin.ManualFillEnterQtyEditor, researchWin, NorenConstants.QtyLabel))
            {
                return false;
            }
            if (SelectedOrderType == NorenConstants.PriceTypeLimit && !DataValidator.IsValidPrice(Price, SelectedLineItem.ScripInfo.ScripInfo))
            {
                researchWin.txt_Price.Focus();
                UFT_Helper.ShowMessageBox(researchWin, NorenConstants.Error, NorenConstants.OEWin_LimitPriceNullOrZeroError, MilaBex.NorenConstants.IconType.Error);
                return false;
            }
            // As in the Blu path, the bound depends on the row's price type. A buy may not exceed
            // the row's price to fill and a sell may not go below it, and on failure the price box
            // is reset to that price.
            if (SelectedLineItem.PriceType != NorenConstants.PriceTypeMarket && SelectedLineItem.PriceType != NorenConstants.PriceTypeStoploss && SelectedLineItem.PriceType != NorenConstants.PriceTypeMITMarket)
            {
                if (TransType == NorenConstants.TransactionTypeBuy && MilaBex.UFT_Convertor.GetDoubleValue(Price) > SelectedLineItem.PriceTofill)
                {
                    UFT_Helper.ShowMessageBox(researchWin, $"{NorenConstants.Error}!", NorenConstants.EntPriceLessThanBlu + SelectedLineItem.PriceTofill, MilaBex.NorenConstants.IconType.Error);
                    researchWin.txt_Price.Text = SelectedLineItem.PriceTofill.ToString();
                    return false;
                }
                else if (TransType == NorenConstants.TransactionTypeSell && MilaBex.UFT_Convertor.GetDoubleValue(Price) < SelectedLineItem.PriceTofill)
                {
                    UFT_Helper.ShowMessageBox(researchWin, $"{NorenConstants.Error}!", NorenConstants.EntPriceGreaterThanBlu + SelectedLineItem.PriceTofill, MilaBex.NorenConstants.IconType.Error);
                    researchWin.txt_Price.Text = SelectedLineItem.PriceTofill.ToString();
                    return false;
                }

            }
            // Every type except market, spread and stop-loss is limit-like. Limit-like and spread
            // orders then both go through ValidatePrice.
            if (SelectedOrderType != NorenConstants.PriceTypeMarket && SelectedOrderType != NorenConstants.Spread && SelectedOrderType != NorenConstants.PriceTypeStoploss)
            {
                isLimitPriceType = true;
            }
            if (isLimitPriceType || SelectedOrderType == NorenConstants.Spread)
            {
                if (!DataValidator.ValidatePrice(researchWin.txt_Price.Text, SelectedLineItem.ScripInfo, researchWin.txt_Price, null, "Price"))
                {
                    return false;
                }
            }
            
            return true;
        }

        #region Dispatch
        /// <summary>
        /// Runs about 150 ms after a fill when the window stays open. Depending on a settings flag,
        /// it focuses either the price box or the quantity editor, then empties the price box for
        /// the next entry.
        /// </summary>
        private void SetFocus()
        {
            UTF_EditBox textBox = NorenStores.settingsStore.GetValue(UFTConstants.ModifyFileFooter, true) ? researchWin.txt_Price : researchWin.ManualFillEnterQtyEditor;
            System.Windows.Input.FocusManager.SetFocusedElement(researchWin, textBox);
            System.Windows.Input.Keyboard.Focus(textBox);
            researchWin.txt_Price.Text = string.Empty;
        } 
        #endregion
    }
}
