/*
 * Drives an order entry window that places new buy orders or modifies an existing order on one
 * segment. It holds the bindable form state, fills the choice lists from the shared user and
 * entity stores, and turns the form into place or modify requests sent through the broker. Each
 * setter compares against the stored value and raises a change notification only when the value
 * differs, so reassigning the same value does nothing. SetOrderEntry should run first, since most
 * methods reach the window's controls through the reference it stores. A command from the window
 * reaches PlaceOrder, which runs ValidateOrder and then either PlaceNewOrder or ModifyOrder
 * depending on IsModifyMode.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using MilaBex;
using SyreVex;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// Each setter stores a changed value and then calls the inherited OnPropertyChanged. Some
    /// setters also cascade into other properties.
    /// </summary>
    public sealed class OFSOrdEntryViewModel : BaseWinViewModel
    {
        /// <summary>
        /// The window this model drives, set by SetOrderEntry. It supplies the text boxes, search
        /// control and add-scrip control, and Close on it ends the entry after a send.
        /// </summary>
        OFSOrderEntry oFSOrderEntry;
        /// <summary>
        /// Fill quantity copied from the order book item in LoadOrderForModify. ModifyOrder adds it
        /// back onto the quantity box value so the request carries the full order size.
        /// </summary>
        private long _FilledQty;
        private long _UnfilledQty;

        /// <summary>
        /// Starts as the buy color, and both forms in PopulateForm set the buy color again.
        /// </summary>
        private Brush _OE_Color = UFTConstants.BuyColor;
        public Brush OE_Color
        {
            get => _OE_Color;
            set
            {
                if (Equals(_OE_Color, value)) { return; }
                _OE_Color = value;
                OnPropertyChanged();
            }
        }

        private MarketWatchItem _CurrentScrip;
        /// <summary>
        /// The scrip behind the form. Placing, modifying and validation read its ScripInfo, base
        /// price and permission flags, and PlaceOrder does nothing while it is null.
        /// </summary>
        public MarketWatchItem CurrentScrip
        {
            get => _CurrentScrip;
            set
            {
                if (Equals(_CurrentScrip, value)) { return; }
                _CurrentScrip = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The constructor fills this with the single entry NSE, and SetOrderEntry picks that first
        /// entry as the exchange.
        /// </summary>
        private List<string> _OFSSegments;
        public List<string> OFSSegments
        {
            get => _OFSSegments;
            set
            {
                if (Equals(_OFSSegments, value)) { return; }
                _OFSSegments = value;
                OnPropertyChanged();
            }
        }

        private string _SelectedEx;
        /// <summary>
        /// A null value is ignored, so passing e?.Exchange from a missing item leaves the previous
        /// exchange in place. A changed exchange reloads the instrument, product and duration lists
        /// from the user store. Any exception is swallowed, which can leave the lists only partly
        /// refreshed.
        /// </summary>
        public string Exchange
        {
            get => _SelectedEx;
            set
            {
                if (string.Equals(_SelectedEx, value, StringComparison.Ordinal)) { return; }
                if (value == null) { return; }

                try
                {
                    _SelectedEx = value;
                    OnPropertyChanged();
                    InstrList = NorenStores.userData.GetInstruments(_SelectedEx, false);
                    ProdList = NorenStores.userData.GetProductTypes(_SelectedEx, UFTConstants.OrderMode.Regular, true, false, false, string.Empty);
                    OrderDur = NorenStores.userData.GetOrderDurations(UFTConstants.OrderMode.Regular, _SelectedEx, string.Empty);
                    // In modify mode the selections are left alone so the loaded order's values
                    // survive. Otherwise each selection resets to its list's first entry, the
                    // order type resets to limit, the search control follows the exchange and the
                    // dealer list reloads.
                    if (!IsModifyMode)
                    {
                        if (InstrList.Count > 0)
                            SelectedInstr = InstrList[0];
                        if (OrderDur.Count > 0)
                            SelectedOrderDur = OrderDur[0];
                        if (ProdList.Count > 0)
                            SelectedProduct = ProdList[0];
                        // Whenever the list has entries, the selection is set to the limit type
                        // whatever else the list holds. The constructor fills OrderTypes with only
                        // that type.
                        if (OrderTypes.Count > 0)
                            SelectedOrderType = UFT_Str.al_OT_Limit;
                        // The call is skipped when no window is attached yet.
                        oFSOrderEntry?.CCMarketWatch_Search.SetExchange(_SelectedEx);
                        // Dealer codes for the exchange. The first one becomes the default
                        // Exch_Pcode, which serves as the account when client mode is off.
                        ExchPcodeList = NorenStores.entityStore.GetDealers(_SelectedEx);
                        if (ExchPcodeList.Count > 0)
                            Exch_Pcode = ExchPcodeList[0];
                    }

                }
                catch
                {
                }
            }
        }

        private List<string> _InstrList;
        public List<string> InstrList
        {
            get => _InstrList;
            set
            {
                if (Equals(_InstrList, value)) { return; }
                _InstrList = value;
                OnPropertyChanged();
            }
        }

        private string _SelectedInstr;
        public string SelectedInstr
        {
            get => _SelectedInstr;
            set
            {
                if (string.Equals(_SelectedInstr, value, StringComparison.Ordinal)) { return; }
                _SelectedInstr = value;
                OnPropertyChanged();
            }
        }

        private List<string> _ProdList;
        public List<string> ProdList
        {
            get => _ProdList;
            set
            {
                if (Equals(_ProdList, value)) { return; }
                _ProdList = value;
                OnPropertyChanged();
            }
        }

        private string _SelectedProduct;
        public string SelectedProduct
        {
            get => _SelectedProduct;
            set
            {
                if (string.Equals(_SelectedProduct, value, StringComparison.Ordinal)) { return; }
                _SelectedProduct = value;
                OnPropertyChanged();
            }
        }

        private List<string> _OrderTypes;
        public List<string> OrderTypes
        {
            get => _OrderTypes;
            set
            {
                if (Equals(_OrderTypes, value)) { return; }
                _OrderTypes = value;
                OnPropertyChanged();
            }
        }

        private string _SelectedOT;
        public string SelectedOrderType
        {
            get => _SelectedOT;
            set
            {
                if (string.Equals(_SelectedOT, value, StringComparison.Ordinal)) { return; }
                _SelectedOT = value;
                OnPropertyChanged();
            }
        }

        private List<string> _OrderDur;
        public List<string> OrderDur
        {
            get => _OrderDur;
            set
            {
                if (Equals(_OrderDur, value)) { return; }
                _OrderDur = value;
                OnPropertyChanged();
            }
        }

        private string _SelectedOrderDur;
        public string SelectedOrderDur
        {
            get => _SelectedOrderDur;
            set
            {
                if (string.Equals(_SelectedOrderDur, value, StringComparison.Ordinal)) { return; }
                _SelectedOrderDur = value;
                OnPropertyChanged();
            }
        }

        private bool _bIsCutOffChecked;
        /// <summary>
        /// Ticking asks for the price box to be disabled and unticking asks for it to be enabled,
        /// but the bIsPriceEnabled setter decides the real state. The field is stored before that
        /// call so the price setter sees the new tick. Example: SelectedInstr is OPTIDX and the
        /// price box is enabled; ticking stores true, then the price flag becomes false and Price
        /// takes the scrip base price.
        /// </summary>
        public bool bIsCutOffChecked
        {
            get => _bIsCutOffChecked;
            set
            {
                if (_bIsCutOffChecked == value) { return; }
                try
                {
                    _bIsCutOffChecked = value;
                    OnPropertyChanged();
                    if (_bIsCutOffChecked)
                    {
                        bIsPriceEnabled = false;
                    }
                    else
                    {
                        bIsPriceEnabled = true;
                    }

                }
                catch
                {
                }
            }
        }

        private bool _bIsModifying;
        /// <summary>
        /// LoadOrderForModify sets this while copying an order into the form and clears it at the
        /// end. UpdateInstrState returns early while it is true.
        /// </summary>
        public bool bIsModifying
        {
            get => _bIsModifying;
            set
            {
                if (_bIsModifying == value) { return; }

                _bIsModifying = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The constructor offers an empty entry and BuyBack. ValidateOrder and UpdateInstrState
        /// assign SelectedMargin from separate constants.
        /// </summary>
        private List<string> _MarginList;
        public List<string> MarginList
        {
            get => _MarginList;
            set
            {
                if (Equals(_MarginList, value)) { return; }
                _MarginList = value;
                OnPropertyChanged();
            }
        }
        private string _SelectedMargin;
        public string SelectedMargin
        {
            get => _SelectedMargin;
            set
            {
                if (string.Equals(_SelectedMargin, value, StringComparison.Ordinal)) { return; }
                _SelectedMargin = value;
                OnPropertyChanged();
            }
        }

        private bool _bMarginEnabled;
        /// <summary>
        /// Set to false for the cut-off instrument and to true otherwise, by UpdateInstrState and
        /// LoadOrderForModify.
        /// </summary>
        public bool bMarginEnabled
        {
            get => _bMarginEnabled;
            set
            {
                if (_bMarginEnabled == value) { return; }
                _bMarginEnabled = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Read from the store on every get; this class keeps no copy.
        /// </summary>
        public ImageSource appIcon => NorenStores.GetAppIcon();

        private RelayCommand _cmdCloseOE;
        public RelayCommand cmdCloseOE
        {
            get => _cmdCloseOE;
            set
            {
                if (Equals(_cmdCloseOE, value)) { return; }
                _cmdCloseOE = value;
                OnPropertyChanged();
            }
        }

        private RelayCommand _cmdMinimizeOE;
        public RelayCommand cmdMinimizeOE
        { 
        get => _cmdMinimizeOE;
        set
            {
                if (Equals(_cmdMinimizeOE, value)) { return; }
                _cmdMinimizeOE = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The constructor assigns LoadWindow here. Whoever holds the model can invoke it to reload
        /// the currently selected scrip into the form.
        /// </summary>
        public Action LoadWindowAction;

        private RelayCommand _cmdPlaceOrder;
        public RelayCommand cmdPlaceOrder
        {
            get => _cmdPlaceOrder;
            set
            {
                if (Equals(_cmdPlaceOrder, value)) { return; }
                _cmdPlaceOrder = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Client dealer list for the chosen account, filled by CustFirmSelectionChanged. Its first
        /// entry is the fallback for selectedPcode.
        /// </summary>
        private ObservableCollection<string> _srcCustFirm;
        public ObservableCollection<string> srcCustFirm
        {
            get => _srcCustFirm;
            set
            {
                if (Equals(_srcCustFirm, value)) { return; }
                _srcCustFirm = value;
                OnPropertyChanged();
            }
        }

        private string _selectedPcode = string.Empty;
        /// <summary>
        /// Holds one of the two display strings or a raw participant code. PlaceNewOrder maps the
        /// display strings back to codes and looks up a dealer for anything else.
        /// </summary>
        public string selectedPcode
        {
            get => _selectedPcode;
            set
            {
                if (string.Equals(_selectedPcode, value, StringComparison.Ordinal)) { return; }
                _selectedPcode = value;
                OnPropertyChanged();
            }
        }

        private bool _IsCli = true;
        /// <summary>
        /// Client mode is the default. When it is set, ValidateOrder and PlaceNewOrder read the
        /// account from the search control.
        /// </summary>
        public bool IsCli
        {
            get => _IsCli;
            set
            {
                if (_IsCli == value) { return; }
                _IsCli = value;
                OnPropertyChanged();
            }
        }

        private bool _IsPro;
        /// <summary>
        /// ValidateOrder checks this only when IsCli is false, and then requires Exch_Pcode to be
        /// filled.
        /// </summary>
        public bool IsPro
        {
            get => _IsPro;
            set
            {
                if (_IsPro == value) { return; }
                _IsPro = value;
                OnPropertyChanged();
            }
        }

        private ObservableCollection<string> _ExchPcodeList;
        public ObservableCollection<string> ExchPcodeList
        {
            get => _ExchPcodeList;
            set
            {
                if (Equals(_ExchPcodeList, value)) { return; }
                _ExchPcodeList = value;
                OnPropertyChanged();
            }
        }

        private string _Exch_Pcode = string.Empty;
        public string Exch_Pcode
        {
            get => _Exch_Pcode;
            set
            {
                if (string.Equals(_Exch_Pcode, value, StringComparison.Ordinal)) { return; }
                _Exch_Pcode = value;
                OnPropertyChanged();
            }
        }

        private string _Token;
        /// <summary>
        /// Token of the scrip on the form. The modify branch of PopulateForm uses it together with
        /// Exchange to look the scrip up again.
        /// </summary>
        public string Token
        {
            get => _Token;
            set
            {
                if (string.Equals(_Token, value, StringComparison.Ordinal)) { return; }
                _Token = value;
                OnPropertyChanged();
            }
        }

        private bool _AllowModify = true;
        /// <summary>
        /// PopulateForm sets this to true for a new order and to false for the modify form.
        /// </summary>
        public bool AllowModify
        {
            get => _AllowModify;
            set
            {
                if (_AllowModify == value) { return; }
                _AllowModify = value;
                OnPropertyChanged();
            }
        }

        private string _PlaceBtnText = "Place";
        /// <summary>
        /// The initial text matches the place form. PopulateForm switches it between the place and
        /// modify strings.
        /// </summary>
        public string PlaceBtnText
        {
            get => _PlaceBtnText;
            set
            {
                if (string.Equals(_PlaceBtnText, value, StringComparison.Ordinal)) { return; }
                _PlaceBtnText = value;
                OnPropertyChanged();
            }
        }

        private bool _IsModifyMode;
        /// <summary>
        /// Selects the modify path in PlaceOrder. While it is true, the Exchange setter, SetScrip
        /// and LoadWindow leave the selections and the price as they are.
        /// </summary>
        public bool IsModifyMode
        {
            get => _IsModifyMode;
            set
            {
                if (_IsModifyMode == value) { return; }
                _IsModifyMode = value;
                OnPropertyChanged();
            }
        }

        private string _OrderEntryTitle = "Place Order";
        public string OrderEntryTitle
        {
            get => _OrderEntryTitle;
            set
            {
                if (string.Equals(_OrderEntryTitle, value, StringComparison.Ordinal)) { return; }
                _OrderEntryTitle = value;
                OnPropertyChanged();
            }
        }

        private string _Account;
        /// <summary>
        /// Account sent with new orders. It comes from the default client id, the search control or
        /// Exch_Pcode depending on mode, and ValidateOrder rewrites it before every send.
        /// </summary>
        public string AccountId
        {
            get => _Account;
            set
            {
                if (string.Equals(_Account, value, StringComparison.Ordinal)) { return; }
                _Account = value;
                OnPropertyChanged();
            }
        }

        private string _OrderNumber;
        /// <summary>
        /// ModifyOrder parses this text to an unsigned number for the modify request.
        /// </summary>
        public string OrderNumber
        {
            get => _OrderNumber;
            set
            {
                if (string.Equals(_OrderNumber, value, StringComparison.Ordinal)) { return; }
                _OrderNumber = value;
                OnPropertyChanged();
            }
        }

        private bool _bIsPriceEnabled;
        /// <summary>
        /// The assigned value only decides whether anything happens; once it differs from the
        /// stored flag, the flag is computed instead. It becomes false only when SelectedInstr is
        /// exactly OPTIDX and cut-off is ticked, and true in every other case. The assigned value
        /// is stored as given only if that evaluation throws.
        /// </summary>
        public bool bIsPriceEnabled
        {
            get => _bIsPriceEnabled;
            set
            {
                if (_bIsPriceEnabled == value) { return; }
                try
                {
                    if (!string.IsNullOrEmpty(SelectedInstr) && SelectedInstr.Equals("OPTIDX") && bIsCutOffChecked)
                    {
                        _bIsPriceEnabled = false;
                        OnPropertyChanged();
                        if (CurrentScrip != null)
                        {
                            // With no scrip loaded, the flag still turns false but Price keeps its
                            // old text.
                            Price = CurrentScrip.ScripBasePrice.ToString();
                        }

                    }
                    else
                    {
                        _bIsPriceEnabled = true;
                        OnPropertyChanged();
                    }
                }
                catch
                {
                    _bIsPriceEnabled = value;
                    OnPropertyChanged();
                }
            }
        }

        private string _Price;
        /// <summary>
        /// Typed price text. The send paths convert it with ConvertRupeesToPaisa unless the cut-off
        /// path prices from the scrip base price instead.
        /// </summary>
        public string Price
        {
            get => _Price;
            set
            {
                if (string.Equals(_Price, value, StringComparison.Ordinal)) { return; }
                _Price = value;
                OnPropertyChanged();
            }
        }

        private string _Qty;
        /// <summary>
        /// Quantity text. ValidateOrder and PlaceNewOrder parse it, while ModifyOrder reads the
        /// quantity box directly.
        /// </summary>
        public string Qty
        {
            get => _Qty;
            set
            {
                if (string.Equals(_Qty, value, StringComparison.Ordinal)) { return; }
                _Qty = value;
                OnPropertyChanged();
            }
        }

        private OrderBookItem _CurrentObItem;
        /// <summary>
        /// The order book entry being modified. ModifyOrder compares the new size with its
        /// TotalFillQty, and the modify title appends its order number.
        /// </summary>
        public OrderBookItem CurrentObItem
        {
            get => _CurrentObItem;
            set
            {
                if (Equals(_CurrentObItem, value)) { return; }
                _CurrentObItem = value;
                OnPropertyChanged();
            }
        }

        private string _Symbol;
        public string Symbol
        {
            get => _Symbol;
            set
            {
                if (string.Equals(_Symbol, value, StringComparison.Ordinal)) { return; }
                _Symbol=value;
                OnPropertyChanged();
            }
        }

        private string _Remarks;
        public string Remarks
        {
            get => _Remarks;
            set
            {
                if (string.Equals(_Remarks, value, StringComparison.Ordinal)) { return; }
                _Remarks = value;
                OnPropertyChanged();
            }
        }

        private string _AskPrice;
        /// <summary>
        /// LoadWindow sets this to the first ask price scaled to the scrip's precision; a modify
        /// load sets it to the order's own price.
        /// </summary>
        public string AskPrice
        {
            get => _AskPrice;
            set
            {
                if (string.Equals(_AskPrice, value, StringComparison.Ordinal)) { return; }
                _AskPrice = value;
                OnPropertyChanged();
            }
        }

        private bool _bIsOrdTypeEnabled;
        public bool bIsOrdTypeEnabled
        {
            get => _bIsOrdTypeEnabled;
            set
            {
                if (_bIsOrdTypeEnabled == value) { return; }
                _bIsOrdTypeEnabled = value;
                OnPropertyChanged();
            }
        }

        private bool _bIsCutOffValueEnabled;
        /// <summary>
        /// Whether the cut-off box can be ticked. Outside modify mode it follows the scrip's
        /// bCutOffAllowed, and PopulateForm clears it before building either form.
        /// </summary>
        public bool bIsCutOffValueEnabled
        {
            get => _bIsCutOffValueEnabled;
            set
            {
                if (_bIsCutOffValueEnabled == value) { return; }
                _bIsCutOffValueEnabled = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Exchange-dependent lists stay empty until Exchange is assigned, which SetOrderEntry
        /// does.
        /// </summary>
        public OFSOrdEntryViewModel()
        {
            OFSSegments = new List<string>() { "NSE" };
            InstrList = new List<string>();
            ProdList = new List<string>();
            OrderTypes = new List<string>() { UFT_Str.al_OT_Limit };
            OrderDur = new List<string>();
            ExchPcodeList = new ObservableCollection<string>();
            SelectedOrderType = UFT_Str.al_OT_Limit;
            // The empty margin entry starts selected.
            MarginList = new List<string>() { string.Empty, "BuyBack" };
            SelectedMargin = string.Empty;

            LoadWindowAction = LoadWindow;
            cmdPlaceOrder = new RelayCommand(PlaceOrder);
            cmdMinimizeOE = new RelayCommand(MinimizeOE);
            cmdCloseOE = new RelayCommand(CloseOE);
        }

        /// <summary>
        /// The window is attached before the exchange is chosen because the Exchange setter skips
        /// the search control while the window reference is null.
        /// </summary>
        internal void SetOrderEntry(OFSOrderEntry e)
        {
            oFSOrderEntry = e;
            Exchange = OFSSegments[0];
        }

        /// <summary>
        /// Clearing cut-off already asks for an enabled price box, and the setter grants it because
        /// cut-off is now off, so the explicit assignment that follows finds the flag true and does
        /// nothing. The cut-off box becomes available whatever the scrip allows.
        /// </summary>
        internal void ResetEntry()
        {
            bIsCutOffChecked = false;
            bIsCutOffValueEnabled = true;
            bIsPriceEnabled = true;
            Remarks = string.Empty;
        }

        /// <summary>
        /// Items without scrip info are ignored. The rest is queued through RunOnStaThreadWhenReady
        /// with 250, so this returns before the form changes. The add-scrip control gets the item
        /// first, then SetScrip fills the form, and UpdateInstrState runs only when asked.
        /// </summary>
        internal void LoadScrip(MarketWatchItem e, bool updateInstrState)
        {
            if (e == null || e.ScripInfo == null)
            {
                return;
            }
            UFT_Helper.RunOnStaThreadWhenReady.Invoke(250, () =>
            {
                oFSOrderEntry.AddScripControl.ProcessGlobalScripStore(e);
                SetScrip(e, false);
                if (updateInstrState)
                {
                    UpdateInstrState();
                }
            });
        }

        /// <summary>
        /// Returns false for a null item without a message. A blocked item also closes the window,
        /// and shows the error box only when showError is true.
        /// </summary>
        internal bool CanPlaceOrder(MarketWatchItem e, bool showError)
        {
            if (e == null)
            {
                return false;
            }
            if (!e.bIsPlaceAllowed)
            {
                if (showError) {
                    UFT_Helper.ShowMessageBox(null, Str.Err_Title.GetDescription(), Str.Err_Order_Block.GetDescription(), NorenConstants.IconType.Error);
                }
                oFSOrderEntry?.Close();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Resolves the order's scrip by exchange and token, returning false silently if it is not
        /// found. A blocked scrip always shows the error box, unlike the other overload, and then
        /// closes the window.
        /// </summary>
        internal bool CanPlaceOrder(OrderBookItem e)
        {
            if (e == null)
            {
                return false;
            }
            MarketWatchItem mItem = ScripsStore.GetByToken(e.Exchange, e.Token);
            if (mItem == null)
            {
                return false;
            }
            if (!mItem.bIsPlaceAllowed)
            {
                UFT_Helper.ShowMessageBox(null, Str.Err_Title.GetDescription(), Str.Err_Order_Block.GetDescription(), NorenConstants.IconType.Error);
                oFSOrderEntry?.Close();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Exchange is set before SelectedInstr because, outside modify mode, the Exchange setter
        /// resets SelectedInstr to the first instrument. Assigning the order's instrument
        /// afterwards keeps it.
        /// </summary>
        internal void SetOrderSegment(OrderBookItem e)
        {

            if (e == null)
            {
                return;
            }
            Exchange = e?.Exchange;
            SelectedInstr = e?.Instr;
        }

        /// <summary>
        /// In modify mode only CurrentScrip and SelectedInstr change, so a loaded order's price and
        /// quantity survive. Any exception is swallowed; a null item, for example, sets
        /// CurrentScrip to null and then throws on InstrumentName.
        /// </summary>
        public void SetScrip(MarketWatchItem e, bool fromWindow)
        {
            try
            {
                CurrentScrip = e;
                SelectedInstr = e.InstrumentName;
                if (!IsModifyMode)
                {
                    if (CurrentScrip.bCutOffAllowed)
                    {
                        bIsCutOffValueEnabled = true;
                    }
                    else
                    {
                        bIsCutOffValueEnabled = false;
                    }
                    // Without scrip info, both boxes are cleared and Token becomes empty.
                    if (CurrentScrip != null && CurrentScrip.ScripInfo != null)
                    {
                        oFSOrderEntry.txtQty.SetScripInfo(CurrentScrip.ScripInfo);
                        oFSOrderEntry.txtPrice.SetScripInfo(CurrentScrip.ScripInfo);
                        Token = e.Token;
                    }
                    else
                    {
                        oFSOrderEntry.txtQty.SetScripInfo(null);
                        oFSOrderEntry.txtPrice.SetScripInfo(null);
                        Token = string.Empty;
                    }
                    // This overwrites any earlier price; LoadWindow may replace it again with the
                    // ask price.
                    Price = CurrentScrip.ScripBasePrice.ToString();
                }

                // The price box gets focus in both modes.
                oFSOrderEntry.txtPrice.Focus();
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Switches the form between a new order and a modify of CurrentObItem; the two product
        /// lists differ only in the third argument to GetProductTypes. Each branch defers store
        /// work through RunOnStaThreadWhenReady with 300, and only when a window is attached. The
        /// deferred code reads Exchange, AccountId and Token when it runs, not when this method is
        /// called.
        /// </summary>
        public void PopulateForm(UFTConstants.EnumPopDataForm form)
        {
            // SetScrip, LoadWindow or LoadOrderForModify turn this back on from the scrip when it
            // allows cut-off.
            bIsCutOffValueEnabled = false;
            switch (form)
            {
                case UFTConstants.EnumPopDataForm.Normal:
                    ProdList = NorenStores.userData.GetProductTypes(Exchange,
                           UFTConstants.OrderMode.Regular, true, false, false, string.Empty);
                    OE_Color = UFTConstants.BuyColor;
                    PlaceBtnText = Str.Place_Oe.GetDescription();
                    IsModifyMode = false;
                    if (oFSOrderEntry != null)
                    {
                        UFT_Helper.RunOnStaThreadWhenReady.Invoke(300, () =>
                        {
                            // The default client id for the exchange becomes the account and is
                            // shown in the search control. CustFirmSelectionChanged then refreshes
                            // the dealer list and the default participant selection.
                            AccountId = NorenStores.entityStore.GetDefCliIdPref(Exchange,
                                Str.CMPDealer.GetDescription());
                            oFSOrderEntry.CCMarketWatch_Search.SetAccount(AccountId, true, Exchange);
                            CustFirmSelectionChanged(Exchange, AccountId, null);
                        });
                    }

                    AllowModify = true;
                    OrderEntryTitle = Str.POE_Title.GetDescription();
                    Remarks = string.Empty;
                    // A new order starts in client mode with cut-off unticked, and the cut-off
                    // setter then requests an enabled price box.
                    IsCli = true;
                    bIsCutOffChecked = false;
                    break;
                case UFTConstants.EnumPopDataForm.ModifyForm:
                    ProdList = NorenStores.userData.GetProductTypes(Exchange,
                          UFTConstants.OrderMode.Regular, false, false, false, string.Empty);
                    OE_Color = UFTConstants.BuyColor;
                    PlaceBtnText = Str.Mod_Oe.GetDescription();
                    IsModifyMode = true;
                    if (oFSOrderEntry != null)
                    {
                        UFT_Helper.RunOnStaThreadWhenReady.Invoke(300, () =>
                        {
                            // The scrip is found again through the stored Token, so callers must
                            // set Token before reaching this branch, as LoadOrderForModify does.
                            MarketWatchItem item = ScripsStore.GetByToken(Exchange, this.Token);
                            if (item != null)
                            {
                                oFSOrderEntry.AddScripControl.ProcessGlobalScripStore(item);
                            }
                        });
                    }
                    AllowModify = false;
                    // With no order item the null-conditional gives null, and the title is just
                    // the prefix.
                    OrderEntryTitle = Str.MOE_Title.GetDescription() + CurrentObItem?.OrderNum;
                    break;
            }
        }

        /// <summary>
        /// Returns false for a null entry or if any step throws. IsModifyMode is set first so the
        /// Exchange setter keeps the current selections, and bIsModifying keeps UpdateInstrState
        /// inert until the load finishes.
        /// </summary>
        public bool LoadOrderForModify(OrderBookItem e, bool fromOrderBook)
        {
            try
            {
                if (e == null)
                {
                    return false;
                }
                IsModifyMode = true;
                bIsModifying = true;
                IsCli = true;
                CurrentScrip = null;
                // Assigned before PopulateForm because the modify title appends this item's order
                // number.
                CurrentObItem = e;
                // Exchange and Token come from the order's market watch item and must be set
                // before PopulateForm looks the scrip up with them.
                Exchange = e?.mwItem?.Exchange;
                Token = e?.mwItem?.Token;
                PopulateForm(UFTConstants.EnumPopDataForm.ModifyForm);
                    CurrentScrip = null;
                    CurrentObItem = e;
                    SetScrip(e.mwItem, false);
                    OrderNumber = e.OrderNum;
                    // Both quantities are kept as loaded. Qty shows only the unfilled part; for
                    // example, 30 filled and 70 unfilled shows 70, and ModifyOrder later adds the
                    // filled part back.
                    _FilledQty = e.TotalFillQty;
                    _UnfilledQty = e.UnfilledSize;
                    SelectedOrderType = e.PriceType;
                    SelectedInstr = e.Instr;
                    Qty = e.UnfilledSize.ToString();
                    Price = e.Price.ToString();
                    AskPrice = Price;
                    AccountId = e.Account;
                    // For the cut-off instrument, the tick is rebuilt from the stored price type:
                    // an SL-MKT order reloads ticked with the base price, and any other type
                    // reloads unticked with the price box requested on. Other instruments get
                    // margin and price enabled and the cut-off box disabled.
                    if (SelectedInstr.Equals(UFT_Str.normal_order_cutoff))
                    {
                        bMarginEnabled = false;
                        if (CurrentScrip.bCutOffAllowed)
                        {
                            bIsCutOffValueEnabled = true;
                            if (SelectedOrderType.Equals("SL-MKT"))
                            {
                                bIsCutOffChecked = true;
                                Price = CurrentScrip.ScripBasePrice.ToString();
                            }
                            else
                            {
                                bIsCutOffChecked = false;
                                bIsPriceEnabled = true;
                            }
                        }
                        else
                        {
                            bIsCutOffValueEnabled = false;
                            bIsPriceEnabled = true;
                        }

                    }
                    else
                    {
                        bMarginEnabled = bIsPriceEnabled = true;
                        bIsCutOffValueEnabled = false;
                    }
                    // An order whose CustFirm matches the customer constant reloads with rbBuy
                    // checked, its account in the search control and its participant code mapped
                    // to a display string. Any other order reloads with rbSell checked and its
                    // account as Exch_Pcode.
                    if (e.CustFirm == CustFirm_Str.CustFirm)
                    {
                        oFSOrderEntry.rbBuy.IsChecked = true;
                        oFSOrderEntry.CCMarketWatch_Search.SetAccount(e.Account, false, Exchange);
                        if (e.PCode == CustFirm_Str.Client_Code)
                        {
                            selectedPcode = CustFirm_Str.CustToDisplay;
                        }
                        else if (e.PCode == CustFirm_Str.Pro_Code)
                        {
                            selectedPcode = CustFirm_Str.ProprietaryToDisplay;
                        }
                        else
                        {
                            selectedPcode = e.PCode;
                        }

                    }
                    else
                    {
                        oFSOrderEntry.rbSell.IsChecked = true;
                        Exch_Pcode = e.Account;
                    }
                    
                    SelectedProduct = e.Product;
                    SelectedOrderDur = e.OrdDuration;
                    Remarks = e.OrdRemarks;
                    oFSOrderEntry.txtQty.Focus();
                    // Cleared only on the success path; from here on UpdateInstrState works again.
                    bIsModifying = false;
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// The setter ignores null and unchanged values, so nothing reloads in those cases.
        /// </summary>
        public void RefreshExchange()
        {
            if (oFSOrderEntry != null)
            {
                Exchange = oFSOrderEntry.AddScripControl.GetSelectedExch();
            }
        }

        /// <summary>
        /// Pulls the scrip selected in the add-scrip control into the form, and does nothing
        /// without a window or a selection. The item is swapped for the ScripsStore instance with
        /// the same exchange and token, so CurrentScrip refers to the store's object. In modify
        /// mode only the scrip and instrument change.
        /// </summary>
        internal void LoadWindow()
        {
            if (oFSOrderEntry != null)
            {
                CurrentScrip = null;
                MarketWatchItem markItem = oFSOrderEntry.AddScripControl.GetSelectedScrip();
                if (markItem != null)
                {
                    // The value is discarded; only the property read takes place.
                    _ = markItem.ScripInfo;
                    MarketWatchStore.UpdateOnDepthSubscription(markItem, false);
                    markItem = ScripsStore.GetByToken(markItem.Exchange, markItem.Token);
                    CurrentScrip = markItem;
                    SelectedInstr = markItem.InstrumentName;
                    if (!IsModifyMode)
                    {
                        oFSOrderEntry.txtQty.SetScripInfo(CurrentScrip.ScripInfo);
                        oFSOrderEntry.txtPrice.SetScripInfo(CurrentScrip.ScripInfo);
                        if (CurrentScrip.bCutOffAllowed)
                        {
                            bIsCutOffValueEnabled = true;
                        }
                        else
                        {
                            bIsCutOffValueEnabled = false;
                        }
                        Symbol = markItem.Trading_Symbol;
                        SetScrip(markItem, true);
                        if (oFSOrderEntry.txtPrice.IsEnabled)
                        {
                            // Price is settled in three steps: SetScrip sets the base price, an
                            // enabled price box replaces it with the scaled ask price, and an
                            // available cut-off box restores the base price. So a scrip that
                            // allows cut-off always ends with the base price.
                            AskPrice = UFT_Helper.GetPriceAsDouble(markItem.AskPrice1, markItem.ScripInfo.PreciPoints).ToString();
                            Price =  AskPrice;
                        }
                        if (bIsCutOffValueEnabled)
                            Price = CurrentScrip.ScripBasePrice.ToString();
                        // The default quantity is filled last. UpdateInstrState then unticks
                        // cut-off and sets margin for the instrument.
                        DataValidator.SetDefaultQty(true, oFSOrderEntry.txtPrice, oFSOrderEntry.txtQty, markItem, oFSOrderEntry, true, false);

                        UpdateInstrState();
                    }
                }
            }
        }

        /// <summary>
        /// Uses the search control's selected id as the account and passes it back to the control
        /// as the client id for the exchange. It then refreshes the dealer list and the default
        /// participant with no code given.
        /// </summary>
        internal void CustfirmChecked()
        {
            string str = oFSOrderEntry.CCMarketWatch_Search.__getSelectedViewId();
            AccountId = str;
            oFSOrderEntry.CCMarketWatch_Search.SetClientId(str, Exchange);
            CustFirmSelectionChanged(Exchange, AccountId, null);
        }

        /// <summary>
        /// The AccountId parameter hides the property of the same name. A null account falls back
        /// to the search control's selected id for the dealer list. A given PCode maps the client
        /// and pro codes to their display strings and is otherwise used as is.
        /// </summary>
        private void CustFirmSelectionChanged(string exchange, string AccountId, string PCode)
        {
            if (oFSOrderEntry == null)
            {
                return;
            }
            if (AccountId == null)
            {
                srcCustFirm = NorenStores.entityStore.GetClientDealerList(exchange, oFSOrderEntry.CCMarketWatch_Search.__getSelectedViewId());
            }
            else
            {
                srcCustFirm = NorenStores.entityStore.GetClientDealerList(exchange, AccountId);
            }

            if (PCode == null)
            {
                // The stored value defaults to 0. Values 2 or 3 with the custom firm segment
                // enabled pick the customer or proprietary display string; anything else takes the
                // list's first entry, which throws on an empty list.
                int selectedTab = NorenStores.settingsStore.GetValue(UFTConstants.aazj, 0);
                if (selectedTab == 2 && NorenStores.userData.EnabledSegSet.Contains(Str.Custom_Firm_PlCode.GetDescription()))
                {
                    selectedPcode = CustFirm_Str.CustToDisplay;
                }
                else if (selectedTab == 3 && NorenStores.userData.EnabledSegSet.Contains(Str.Custom_Firm_PlCode.GetDescription()))
                {
                    selectedPcode = CustFirm_Str.ProprietaryToDisplay;
                }
                else
                {
                    selectedPcode = srcCustFirm[0];
                }
            }
            else
            {
                if (PCode == CustFirm_Str.Client_Code)
                {
                    selectedPcode = CustFirm_Str.CustToDisplay;
                }
                else if (PCode == CustFirm_Str.Pro_Code)
                {
                    selectedPcode = CustFirm_Str.ProprietaryToDisplay;
                }
                else
                {
                    selectedPcode = PCode;
                }
            }
        }

        /// <summary>
        /// Recomputes margin and the price box for SelectedInstr. Cut-off is unticked before the
        /// early returns, so an empty instrument or an in-progress modify load still loses the
        /// tick. SelectedMargin is set only when the method gets past those returns.
        /// </summary>
        public void UpdateInstrState()
        {
            bIsCutOffChecked = false;
            if (string.IsNullOrEmpty(SelectedInstr))
                return;
            if (bIsModifying)
                return;
            if (SelectedInstr.Equals(UFT_Str.normal_order_cutoff))
            {
                bMarginEnabled = false;
                if (bIsCutOffChecked)
                {
                    bIsPriceEnabled = false;
                }
                else
                {
                    bIsPriceEnabled = true;
                }
            }
            else
            {
                bIsCutOffChecked = false;
                // Both setters receive true; the price setter still applies its own OPTIDX rule,
                // which yields true with cut-off off.
                bMarginEnabled = bIsPriceEnabled = true;
            }
            SelectedMargin = UFT_Str.al_OT_Normal;
        }

        /// <summary>
        /// Place or Modify Order
        /// </summary>
        public void PlaceOrder()
        {
            // With no scrip loaded the command does nothing. This also means ModifyOrder and
            // PlaceNewOrder never see a null CurrentScrip when reached from here.
            if (CurrentScrip == null)
            {
                return;
            }
            // Validation can change AccountId, SelectedOrderType and SelectedMargin even when it
            // fails.
            bool val = ValidateOrder();
            if (!val)
            {
                return;
            }
            if (IsModifyMode)
            {
                ModifyOrder();
                return;
            }
            PlaceNewOrder();
        }

        /// <summary>
        /// Place a new order
        /// </summary>
        public void PlaceNewOrder()
        {
            // The scrip's own place flag is checked again. On refusal the error box is parented to
            // the window and the window stays open.
            if (!CurrentScrip.bIsPlaceAllowed)
            {
                UFT_Helper.ShowMessageBox(oFSOrderEntry, Str.Err_Title.GetDescription()
                    , Str.Err_Order_Block.GetDescription(), NorenConstants.IconType.Error);
                return;
            }
            OmsProtos.PlaceOrderParams placeOrderParams = new OmsProtos.PlaceOrderParams();
            placeOrderParams.ExchSeg = CurrentScrip.ScripInfo.Exchange;
            placeOrderParams.TradingSymbol = CurrentScrip.ScripInfo.TradingSymbol;
            // The Qty text is parsed and converted with GetActualQty against the scrip info;
            // QtyToFill applies GetActualQty once more to that converted value.
            long lotQty = UFT_Convertor.GetLongValue(Qty);
            long valueToConvert = lotQty;
            lotQty = UFT_Convertor.GetActualQty(valueToConvert, CurrentScrip.ScripInfo);
            placeOrderParams.QtyToFill = UFT_Convertor.GetActualQty(lotQty, CurrentScrip.ScripInfo);
            // The cut-off path needs the cut-off instrument, a scrip that allows cut-off and a
            // ticked box. It sends al_OT_SLMkt priced at the base price, and refuses a base price
            // of zero or below. Every other case sends a limit order at the typed price.
            if (SelectedInstr.Equals(UFT_Str.normal_order_cutoff) && CurrentScrip.bCutOffAllowed && bIsCutOffChecked)
            {
                if (CurrentScrip.ScripBasePrice <= 0)
                {
                    UFT_Helper.ShowMessageBox(this.oFSOrderEntry, Str.Err_Title.GetDescription(), Str.Err_Order_NoCutOffPrice.GetDescription(), NorenConstants.IconType.Error);
                    return;
                }
                placeOrderParams.PriceType = UFT_Str.al_OT_SLMkt;
                placeOrderParams.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(CurrentScrip.ScripBasePrice, CurrentScrip.ScripInfo);
            }
            else
            {
                placeOrderParams.PriceType = UFT_Str.al_OT_Limit;
                placeOrderParams.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(Price, CurrentScrip.ScripInfo);
            }
            // The client branch sets the customer constant again; only the non-client branch
            // replaces it with ExchangeFirm.
            placeOrderParams.CustFirm = CustFirm_Str.CustFirm;
            placeOrderParams.Product = ExchProd_Data.ConvertProduct(SelectedProduct, NorenConstants.UFTDataForm.Normal);
            placeOrderParams.AcctId = AccountId;
            // In client mode the account comes from the search control. The participant id is the
            // client or pro code for the two display strings, or otherwise the exchange dealer for
            // the account; an empty dealer result calls ResetParticId instead.
            if (IsCli)
            {
                placeOrderParams.AcctId = oFSOrderEntry.CCMarketWatch_Search.__getSelectedViewId();
                placeOrderParams.CustFirm = CustFirm_Str.CustFirm;
                if (selectedPcode == CustFirm_Str.CustToDisplay)
                {
                    placeOrderParams.ParticId = CustFirm_Str.Client_Code;
                }
                else if (selectedPcode == CustFirm_Str.ProprietaryToDisplay)
                {
                    placeOrderParams.ParticId = CustFirm_Str.Pro_Code;
                }
                else
                {
                    placeOrderParams.ParticId = NorenStores.entityStore.GetDealer(Exchange, placeOrderParams.AcctId);
                    if (string.IsNullOrEmpty(placeOrderParams.ParticId))
                    {
                        placeOrderParams.ResetParticId();
                    }
                }
            }
            else
            {
                // Outside client mode a filled Exch_Pcode replaces the account; otherwise the
                // AccountId set during validation stays.
                if (!string.IsNullOrEmpty(Exch_Pcode))
                {
                    placeOrderParams.AcctId = Exch_Pcode;
                }
                placeOrderParams.CustFirm = CustFirm_Str.ExchangeFirm;
            }
            // Every new order from this form is a buy.
            placeOrderParams.TransType = TransType_Str.Buy;
            placeOrderParams.OrdDuration = SelectedOrderDur;
            placeOrderParams.OrdRemarks = Remarks;
            placeOrderParams.OrdSrc = "UFT";
            placeOrderParams.UserId = NorenStores.userData.LoggedInUser;
            // The request passes 0 and an empty string as its middle arguments plus the instrument
            // name, and the window closes once the call returns.
            NorenStores.norenBroker.PlaceNewOrder(placeOrderParams, 0, string.Empty, CurrentScrip.ScripInfo.InstrumentName);
            oFSOrderEntry.Close();
        }

        /// <summary>
        /// Modify the order
        /// </summary>
        public void ModifyOrder()
        {
            // scripData stays null without a scrip, but PlaceOrder returns early in that case, so
            // on that route it is set.
            ScripData scripData = null;
            OmsProtos.ModifyOrderParams o = new OmsProtos.ModifyOrderParams();

            if (CurrentScrip != null)
            {
                scripData = CurrentScrip.ScripInfo;
            }
            // A scrip with its modify flag off shows an error and leaves the window open.
            if (!CurrentScrip.bIsModifyAllowed)
            {
                UFT_Helper.ShowMessageBox(oFSOrderEntry, Str.Err_Title.GetDescription()
                    , Str.Err_Order_ModNotAllowed.GetDescription(), NorenConstants.IconType.Error);
                return;
            }
            o.NorenOrdNum = UFT_Convertor.GetULongValue(OrderNumber);
            if (SelectedInstr.Equals(UFT_Str.normal_order_cutoff) && CurrentScrip.bCutOffAllowed && bIsCutOffChecked)
            {
                if (CurrentScrip.ScripBasePrice <= 0)
                {
                    UFT_Helper.ShowMessageBox(oFSOrderEntry, Str.Err_Title.GetDescription(), Str.Err_Order_NoCutOffPrice.GetDescription(), NorenConstants.IconType.Error);
                    return;
                }
                o.PriceType = UFT_Str.al_OT_SLMkt;
                o.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(CurrentScrip.ScripBasePrice, CurrentScrip.ScripInfo);
            }
            else
            {
                o.PriceType = UFT_Str.al_OT_Limit;
                o.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(Price, CurrentScrip.ScripInfo);
            }
            o.OrdDuration = SelectedOrderDur;
            o.SrcUserId = NorenStores.userData.LoggedInUser;
            o.OrdSrc = "UFT";
            // The new total is the box value, which holds only the part still to fill, plus the
            // filled quantity recorded at load passed through GetActualQty.
            o.QtyToFill = oFSOrderEntry.txtQty.GetQtyValue() + UFT_Convertor.GetActualQty(_FilledQty, scripData);
            // Rejects a size that does not exceed the order's current fill. If nothing filled
            // since loading, this rejects a box value of zero or less: 50 filled with a box of 0
            // gives 50 <= 50 and is rejected, while a box of 10 gives 60 and passes. Fills after
            // loading raise TotalFillQty and tighten the check.
            if (_FilledQty + this.oFSOrderEntry.txtQty.GetQtyValue() <= CurrentObItem.TotalFillQty)
            {
                string					longMsg = $"Order size reduced below already filled qty {_FilledQty + this.oFSOrderEntry.txtQty.GetQtyValue()}<{CurrentObItem.TotalFillQty}>";
                UFT_Helper.ShowMessageBox(oFSOrderEntry, Str.Err_Title.GetDescription(),
                    longMsg, NorenConstants.IconType.Error);
                return;
            }
            // AdjustPriceType may rewrite the request by reference before confirmation. A declined
            // confirmation stops the send and leaves the window open.
            DataValidator.AdjustPriceType(ref o, CurrentScrip);
            if (!DataValidator.ConfirmOrder(o, CurrentObItem, this.oFSOrderEntry.txtQty.Text, this.oFSOrderEntry.txtPrice.Text))
                return;
            // The modify request always names NSE as its exchange, the single segment in
            // OFSSegments.
            NorenStores.norenBroker.SendReqToModifyOrder(o, false, "NSE");
            // The message uses the order book item's transaction type and the box texts exactly as
            // typed.
            UFT_Helper.ShowOrderMessage(CurrentObItem.TransactionType, scripData.TradingSymbol, this.oFSOrderEntry.txtQty.Text, this.oFSOrderEntry.txtPrice.Text);
            oFSOrderEntry.Close();
        }

        /// <summary>
        /// Check the validity of order
        /// </summary>
        public bool ValidateOrder()
        {
            // isTextm turns false when a ticked cut-off applies to the cut-off instrument, and it
            // gates the two price box checks near the end. The send paths price that case from the
            // base price when the scrip allows cut-off.
            MarketWatchItem item = null;
            bool isTextm = true;
            if (bIsCutOffChecked && SelectedInstr.Equals(UFT_Str.normal_order_cutoff))
            {
                isTextm = false;
            }
            // Checks stop at the first failure, each with its own error, in this order: exchange,
            // scrip selection, tradability, account, product, quantity, instrument rules, prices
            // and open orders.
            if (string.IsNullOrEmpty(Exchange))
            {
                UFT_Helper.ShowMessageBox(oFSOrderEntry, Str.Err_Title.GetDescription(),
                  Str.Err_NoExch.GetDescription(), NorenConstants.IconType.Error);
                return false;
            }
            if (!oFSOrderEntry.AddScripControl.CheckScripSelected(oFSOrderEntry, Str.Err_Prodcut_Sel.GetDescription()))
            {
                return false;
            }
            // Tradability and price checks use the add-scrip control's selection, while the size
            // checks below use CurrentScrip's info.
            item = oFSOrderEntry.AddScripControl.GetSelectedScrip();
            if (item == null)
            {
                UFT_Helper.ShowMessageBox(oFSOrderEntry, Str.Err_Title.GetDescription()
                      , Str.Err_Order_SelScrip.GetDescription(), NorenConstants.IconType.Error);

                return false;
            }
            if (!DataValidator.IsTradableInstrument(item.ScripInfo, oFSOrderEntry))
            {
                return false;
            }
            // Client mode validates and reads the search control, pro mode requires Exch_Pcode,
            // and with neither mode the account is cleared.
            if (IsCli)
            {
                if (!oFSOrderEntry.CCMarketWatch_Search.ValidateSelection(oFSOrderEntry))
                {
                    return false;
                }
                AccountId = oFSOrderEntry.CCMarketWatch_Search.__getSelectedViewId();
            }
            else if (IsPro)
            {
                if (string.IsNullOrEmpty(Exch_Pcode))
                {
                    UFT_Helper.ShowMessageBox(oFSOrderEntry, Str.Err_Title.GetDescription()
                      , Str.Exch_Prop_Err.GetDescription(), NorenConstants.IconType.Error);
                    return false;
                }
                else
                {
                    AccountId = Exch_Pcode;
                }
            }
            else
            {
                AccountId = string.Empty;
            }
            if (string.IsNullOrEmpty(SelectedProduct))
            {
                // Focus moves to the instrument combo before the product error appears.
                oFSOrderEntry.cmbInstr.Focus();
                UFT_Helper.ShowMessageBox(oFSOrderEntry, Str.Err_Title.GetDescription()
                   , "Validate Product Type", NorenConstants.IconType.Error);
                return false;
            }

            if (!DataValidator.ValidateQty(Qty.ToString(), item.ScripInfo, oFSOrderEntry.txtQty, oFSOrderEntry
                , Str.Err_Order_QtyInput.GetDescription()))
            {
                return false;
            }

            // The order value is the converted quantity times the typed price, checked against a
            // fixed limit and a per-scrip limit below.
            long lotQty = UFT_Convertor.GetActualQty(UFT_Convertor.GetLongValue(Qty), CurrentScrip.ScripInfo);
            double n2price = UFT_Convertor.GetDoubleValue(Price);
            double scripMaxAmt = CurrentScrip.ScripInfo.SipMaxAmt;
            // For UFT_Str.normal_oder_nifty_future the order type becomes limit and the value must
            // reach 200000. A converted quantity of 100 at 1500 gives 150000 and fails; 200 at
            // 1500 gives 300000 and passes.
            if (SelectedInstr.Equals(UFT_Str.normal_oder_nifty_future))
            {
                SelectedOrderType = UFT_Str.al_OT_Limit;
                if (lotQty * n2price < 200000)
                {
                    oFSOrderEntry.txtPrice.Focus();
                    UFT_Helper.ShowMessageBox(oFSOrderEntry, Str.Err_Title.GetDescription()
                        , "Minimum order size should be Rs. 2,00,000", NorenConstants.IconType.Error);
                    return false;
                }
            }
            // For the cut-off instrument, margin is set to the normal constant and a ticked
            // cut-off switches the type to al_OT_SLMkt. In client mode any non-empty selectedPcode
            // is refused.
            if (SelectedInstr.Equals(UFT_Str.normal_order_cutoff))
            {
                SelectedMargin = UFT_Str.margin_normal;
                if (bIsCutOffChecked)
                {
                    SelectedOrderType = UFT_Str.al_OT_SLMkt;
                }

                // The value may not exceed SipMaxAmt. With a limit of 500000, 400 at 1300 gives
                // 520000 and fails.
                if (lotQty * n2price > scripMaxAmt)
                {
                    oFSOrderEntry.txtPrice.Focus();
                    UFT_Helper.ShowMessageBox(oFSOrderEntry, Str.Err_Title.GetDescription()
                        , "Order Size Should be less than " + scripMaxAmt.ToString() + " for the scrip " + CurrentScrip.SymbolName, NorenConstants.IconType.Error);
                    return false;
                }
                if (IsCli && !string.IsNullOrEmpty(selectedPcode))
                {
                    oFSOrderEntry.cmbOrderType.Focus();
                    UFT_Helper.ShowMessageBox(oFSOrderEntry, Str.Err_Title.GetDescription()
                        , "Change Custom Firm from CUST to NRI for SPAN instruments", NorenConstants.IconType.Error);

                    return false;
                }
            }
            // Both price checks read the price box text, first against the scrip info and then
            // against the selected market watch item.
            if (isTextm) {
                if (!DataValidator.ValidatePrice(oFSOrderEntry.txtPrice.Text, item.ScripInfo, oFSOrderEntry.txtPrice, oFSOrderEntry
                 , Str.Err_Order_P_Ind.GetDescription()))
                {
                    return false;
                }
                if (!DataValidator.ValidatePrice(oFSOrderEntry.txtPrice.Text, item, oFSOrderEntry.txtPrice, oFSOrderEntry
                , Str.Err_Order_P_Ind.GetDescription()))
                    {
                    return false;
                    }
            }
            // For a new cut-off order, the matching derivative is looked up under
            // UFT_Str.normal_oder_nifty_future with the same exchange, symbol, option type and
            // expiry. An open order on its trading symbol with unfilled size above zero blocks the
            // cut-off order.
            if (!IsModifyMode && OFSOrdersStore.GetOpenOrders() != null && OFSOrdersStore.GetOpenOrders().Count > 0 && SelectedInstr.Equals(UFT_Str.normal_order_cutoff))
            {
                MarketWatchItem fut_st = ScripsStore.GetDerivative(item.Exchange, UFT_Str.normal_oder_nifty_future, item.SymbolName, item.OptionType, string.Empty, item.ExpiryDate, false);
                if (fut_st != null)
                {
                    // Open status is matched by its description text, so UIStatus must hold that
                    // same text.
                    if (OFSOrdersStore.GetOpenOrders().Any(x => x.UIStatus == NorenConstants.GetDescription(NorenConstants.OrderStatus.Open)
                    && x.UnfilledSize > 0 && x.TradingSymbol.Equals(fut_st.Trading_Symbol)))
                    {
                        UFT_Helper.ShowMessageBox(oFSOrderEntry, Str.Err_Title.GetDescription(),
                            $"Open order found for {fut_st.Trading_Symbol}.Cannot place cut-off order now."
                            , NorenConstants.IconType.Error);
                        return false;
                    }
                }
            }
            return true;
        }

        #region Command Execute

             /// <summary>
             /// Both window commands act on the attached window directly and need SetOrderEntry to
             /// have run.
             /// </summary>
             void MinimizeOE()
             {
                 oFSOrderEntry.WindowState = WindowState.Minimized;
             }

             void CloseOE()
             {
                 // Closing here follows the same path as the close after a successful send.
                 oFSOrderEntry.Close();
             }

        #endregion
    }
}
