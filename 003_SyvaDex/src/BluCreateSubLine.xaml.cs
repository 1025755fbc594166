/*
 * Backs the window that splits a basket line's quantity into sub-lines, or that edits, views or
 * manually fills one existing sub-line. setValue (for a new sub-line) or modifyLineItem (for an
 * existing one) copies a line-book item into the bound properties, and OrderType_DataChanged then
 * sets the colour, mode flags and search controls. Button commands reach CreateSubLine, which
 * validates through IsValid and sends a modify, manual-fill or create request through
 * BluOrdBroker. AddToSubLine instead queues entries in BasketSubLineList so that multi-line mode
 * can send them together. Init must run first, because most methods read and write the window's
 * controls through bcslw.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using MilaBex;
using NorenBluApi;
using SyreVex;
using OmsProtos;
using SyvaDex.UFT_Stores;
using static MilaBex.NorenConstants;

namespace SyvaDex
{
    public sealed class BluCreateSublineViewModel : BaseWinViewModel
    {

        /// <summary>
        /// Window whose controls this view model reads and writes directly. Init assigns it, and it
        /// is null until then. CheckMultiline, UpdateCurrentScrip, UpdateLocalView() and
        /// OrderType_DataChanged test it for null first. Most other methods dereference it without
        /// a check.
        /// </summary>
        public BluCreateSubLineWindow bcslw;

        /// <summary>
        /// Sub-lines queued by AddToSubLine in multi-line mode. SendCreateSubLineRequest sends one
        /// create request per entry. setValue clears the list, and so do ClearSubLine (after the
        /// user confirms) and ResetorderEntryNew(true).
        /// </summary>
        private ObservableCollection<MultiLU_ItemData> basketSubLineList;

        /// <summary>
        /// The client flag starts true and the pro flag false. setValue and modifyLineItem set one
        /// of them from the item's CustFirm. ModifySubLine and SendCreateSubLineRequest test IsCli
        /// first.
        /// </summary>
        private bool isCli = true;

        private bool isPro;

        private ObservableCollection<string> exchPcodeList;

        /// <summary>
        /// Dealer code used as the account id for pro orders. The Exchange setter fills it with the
        /// first entry of ExchPcodeList.
        /// </summary>
        private string exchPcode = string.Empty;

        /// <summary>
        /// True when the sub-line being edited was manually filled. OrderType_DataChanged then
        /// shows the view-only title. IsValid checks the price with IsValidPrice, and ModifySubLine
        /// adds the fill average price.
        /// </summary>
        private bool isManualFilledUnderLine;

        private string windowTitle;

        private string transType;

        private string tradingSymbol;

        private string accountId;

        private string lineOrdId;

        /// <summary>
        /// Quantity of the line not yet given to sub-lines. AddToSubLine lowers it by the entered
        /// Qty each time an entry is queued.
        /// </summary>
        private long unAllocatedQty;

        private bool isUserEnabled = true;

        private string exchange;

        private string qtyLabel = Res.UFT_QtyLabel;

        /// <summary>
        /// Upper bound for the quantity text box, checked first in IsValid. setValue and
        /// modifyLineItem derive it from the line, or from the branch-off line when one exists.
        /// </summary>
        private long availableQty;

        private string price;

        /// <summary>
        /// Raw quantity text behind Qty, starting at Res.DefaultZero. The Qty setter recomputes
        /// QtyLabel from it.
        /// </summary>
        public string qty = Res.DefaultZero;

        private string basketInitUserId;

        private string userId;

        private string selectedSubLineUser;

        private string priceType;

        /// <summary>
        /// Multi-line switch. When it is true, CreateSubLine skips IsValid and
        /// SendCreateSubLineRequest sends every queued entry instead of the form values.
        /// </summary>
        public bool checkMultiline;

        private string softLimitPrice;

        private string createSubLineBtn = Res.UFT_CreateSubLineBtn;

        /// <summary>
        /// Three related grid fields: selectedLineItem is the row picked for editing, modifyItem is
        /// the row currently being edited in Modify mode, and selectedGridItem is the row that
        /// DelAction reselects after a deletion.
        /// </summary>
        private MultiLU_ItemData selectedLineItem;

        private MultiLU_ItemData modifyItem;

        private ObservableCollection<MultiLU_ItemData> selectedItems;

        private MultiLU_ItemData selectedGridItem;

        private bool enableCreateSubLineBtn = true;

        /// <summary>
        /// Callback handed to the scrip search, which re-reads the selected scrip through
        /// UpdateCurrentScrip.
        /// </summary>
        public Action ScripChangedAction;

        private MarketWatchItem currentScrip;

        private BluCreateSublineViewModel currentViewModel;

        /// <summary>
        /// Exchanges offered in the combo. Res.UFT_Any comes first, followed by the logged-in
        /// user's exchanges.
        /// </summary>
        private List<string> enabledExch;

        private ObservableCollection<string> orderTypes;

        /// <summary>
        /// Working list of order types that the Exchange setter filters before copying it into the
        /// bound OrderTypes collection.
        /// </summary>
        private List<string> orderTypesTemp;

        private string selectedOrderType;

        private string basketOrdId;

        private string execType;

        /// <summary>
        /// True while an existing sub-line is being changed. CreateSubLine then routes to
        /// ModifySubLine.
        /// </summary>
        private bool isModifyMode;

        private bool isMultilineEnabled = true;

        /// <summary>
        /// In setValue, currentLineItem and currentUnderLineItem both hold the line. In
        /// modifyLineItem, currentUnderLineItem holds the sub-line being edited and currentLineItem
        /// holds its parent line, fetched by basket and line id. branchOffItem is the branch-off
        /// line whose unplaced quantity bounds branch-off sub-lines; checkService searches for it
        /// if it is still null.
        /// </summary>
        private LineBookItem currentLineItem;

        private LineBookItem branchOffItem;

        private LineBookItem currentUnderLineItem;

        /// <summary>
        /// Side of the order. It picks the colour brush, and in market orders with a zero price it
        /// picks which long extreme is sent as the price.
        /// </summary>
        private bool isBuy = true;

        private Brush oE_Color = UFTConstants.BuyColor;

        private string defBtnText = Res.UFT_CreateSubLineAdd;

        private string percentage;

        private string token;

        /// <summary>
        /// Either Res.UFT_Native or Res.UFT_UA. With UA, SendCreateSubLineRequest uses the
        /// branch-entry modify paths and AddToSubLine calls DoModifySubLineEntry. With Native, the
        /// algo data is cleared from queued entries.
        /// </summary>
        private string selectedService;

        private bool isMktOrder;

        private bool isManualFill;

        private bool isAnyMode;

        /// <summary>
        /// Add or Modify state of the sub-line grid editor. Only OrderAction assigns it.
        /// AddToSubLine and DelAction branch on it.
        /// </summary>
        private UFTConstants.EntryAction action;

        private RelayCommand createSubLineCommand;

        private RelayCommand addToSubLineCommand;

        private RelayCommand clearSubLineCommand;

        private RelayCommand minimizeOECommand;

        private RelayCommand closeOECommand;

        private RelayCommand deleteCommand;

        private RelayCommand modifySelectedItemCommand;

        public BluCreateSublineViewModel()
        {
            // The collections are created before any binding can read them. The constructor wires
            // five commands here; Init creates the minimize and close commands.
            this.BasketSubLineList = new ObservableCollection<MultiLU_ItemData>();
            this.OrderTypes = new ObservableCollection<string>();
            this.cmdCreateSubLine = new RelayCommand(new Action(this.OnCreateSubLine));
            this.cmdAddToSubLine = new RelayCommand(new Action(this.OnAddToSubLine));
            this.cmdClearSubLine = new RelayCommand(new Action(this.OnClearSubLine));
            this.cmdDelete = new RelayCommand(new Action(this.OnDelete));
            this.cmdModifySelectedItem = new RelayCommand(new Action(this.OnModifySelectedItem));
            this.CheckMultiline = false;
            // If the entity store has unsubscribed clients, the account id is pre-filled from
            // FillBlockedPROs. OrderType_DataChanged repeats this when the account is still empty.
            if (NorenStores.entityStore != null && NorenStores.entityStore.GetUnsubscribedClients().Count > 0)
            {
                this.AccountId = NorenStores.entityStore.FillBlockedPROs();
            }
            this.ScripChangedAction = new Action(this.OnScripChanged);
            this.EnabledExch = new List<string>();
            this.EnabledExch.Add(Res.UFT_Any);
            this.EnabledExch.AddRange(NorenStores.userData.UserExchs);
            // Initial order types for an empty exchange. The Exchange setter replaces them once an
            // exchange is chosen.
            this.OrderTypesTemp = NorenStores.userData.GetOrderTypes(UFTConstants.OrderMode.Regular, string.Empty, string.Empty);
            // The service starts as Native. setValue and modifyLineItem may switch it to UA
            // depending on the line.
            this.selectedServie = Res.UFT_Native;
            this.SelectedItems = new ObservableCollection<MultiLU_ItemData>();
            this.ExchPcodeList = new ObservableCollection<string>();
        }

        /// <summary>
        /// Every bindable property below follows the same pattern: the setter returns early when
        /// the value is unchanged and raises PropertyChanged only on a real change. Strings are
        /// compared ordinally and objects with object.Equals.
        /// </summary>
        public ObservableCollection<MultiLU_ItemData> BasketSubLineList
        {
            get
            {
                return this.basketSubLineList;
            }
            set
            {
                if (object.Equals(this.basketSubLineList, value))
                {
                    return;
                }
                this.basketSubLineList = value;
                this.OnPropertyChanged(nameof(BasketSubLineList));
            }
        }

        public bool IsCli
        {
            get
            {
                return this.isCli;
            }
            set
            {
                if (this.isCli == value)
                {
                    return;
                }
                this.isCli = value;
                this.OnPropertyChanged(nameof(IsCli));
            }
        }

        public bool IsPro
        {
            get
            {
                return this.isPro;
            }
            set
            {
                if (this.isPro == value)
                {
                    return;
                }
                this.isPro = value;
                this.OnPropertyChanged(nameof(IsPro));
            }
        }

        public ObservableCollection<string> ExchPcodeList
        {
            get
            {
                return this.exchPcodeList;
            }
            set
            {
                if (object.Equals(this.exchPcodeList, value))
                {
                    return;
                }
                this.exchPcodeList = value;
                this.OnPropertyChanged(nameof(ExchPcodeList));
            }
        }

        public string Exch_Pcode
        {
            get
            {
                return this.exchPcode;
            }
            set
            {
                if (string.Equals(this.exchPcode, value, StringComparison.Ordinal))
                {
                    return;
                }
                this.exchPcode = value;
                this.OnPropertyChanged(nameof(Exch_Pcode));
            }
        }

        public bool IsManualFilledUnderLine
        {
            get
            {
                return this.isManualFilledUnderLine;
            }
            set
            {
                if (this.isManualFilledUnderLine == value)
                {
                    return;
                }
                this.isManualFilledUnderLine = value;
                this.OnPropertyChanged(nameof(IsManualFilledUnderLine));
            }
        }

        public string WindowTitle
        {
            get
            {
                return this.windowTitle;
            }
            set
            {
                if (string.Equals(this.windowTitle, value, StringComparison.Ordinal))
                {
                    return;
                }
                this.windowTitle = value;
                this.OnPropertyChanged(nameof(WindowTitle));
            }
        }

        public string TransType
        {
            get
            {
                return this.transType;
            }
            set
            {
                if (string.Equals(this.transType, value, StringComparison.Ordinal))
                {
                    return;
                }
                this.transType = value;
                this.OnPropertyChanged(nameof(TransType));
            }
        }

        public string TradingSymbol
        {
            get
            {
                return this.tradingSymbol;
            }
            set
            {
                if (string.Equals(this.tradingSymbol, value, StringComparison.Ordinal))
                {
                    return;
                }
                this.tradingSymbol = value;
                this.OnPropertyChanged(nameof(TradingSymbol));
            }
        }

        public string AccountId
        {
            get
            {
                return this.accountId;
            }
            set
            {
                if (string.Equals(this.accountId, value, StringComparison.Ordinal))
                {
                    return;
                }
                this.accountId = value;
                this.OnPropertyChanged(nameof(AccountId));
            }
        }

        public string LineOrdId
        {
            get
            {
                return this.lineOrdId;
            }
            set
            {
                if (string.Equals(this.lineOrdId, value, StringComparison.Ordinal))
                {
                    return;
                }
                this.lineOrdId = value;
                this.OnPropertyChanged(nameof(LineOrdId));
            }
        }

        public long UnAllocatedQty
        {
            get
            {
                return this.unAllocatedQty;
            }
            set
            {
                if (this.unAllocatedQty == value)
                {
                    return;
                }
                this.unAllocatedQty = value;
                this.OnPropertyChanged(nameof(UnAllocatedQty));
            }
        }

        public bool IsUserEnabled
        {
            get
            {
                return this.isUserEnabled;
            }
            set
            {
                if (this.isUserEnabled == value)
                {
                    return;
                }
                this.isUserEnabled = value;
                this.OnPropertyChanged(nameof(IsUserEnabled));
            }
        }

        /// <summary>
        /// Setting the exchange rebuilds everything that depends on it. This is why callers such as
        /// setValue assign an empty string first to force a rebuild even when the exchange is the
        /// same.
        /// </summary>
        public string Exchange
        {
            get
            {
                return this.exchange;
            }
            set
            {
                if (string.Equals(this.exchange, value, StringComparison.Ordinal))
                {
                    return;
                }
                // A null value is ignored after the equality test, so the exchange cannot be
                // cleared with null. The empty string is accepted.
                if (value == null)
                {
                    return;
                }
                try
                {
                    this.exchange = value;
                    this.OnPropertyChanged(nameof(Exchange));
                    // Any exchange change resets the sub-line owner to the logged-in user.
                    this.SelectedSubLineUser = NorenStores.userData.LoggedInUser;
                    this.OrderTypes.Clear();
                    // BestPrice and BestMkt are always removed from the fetched list. Limit is
                    // also removed when the exchange is Res.UFT_Any. At this point this.Exchange
                    // already returns the new value, so the Any test sees it.
                    this.OrderTypesTemp = NorenStores.userData.GetOrderTypes(UFTConstants.OrderMode.Regular, this.exchange, string.Empty);
                    if (this.OrderTypesTemp.Contains(Res.PT_BestPrice))
                    {
                        this.OrderTypesTemp.Remove(Res.PT_BestPrice);
                    }
                    if (this.OrderTypesTemp.Contains(Res.PT_BestMkt))
                    {
                        this.OrderTypesTemp.Remove(Res.PT_BestMkt);
                    }
                    if (this.Exchange == Res.UFT_Any && this.OrderTypesTemp.Contains(Res.PT_Limit))
                    {
                        this.OrderTypesTemp.Remove(Res.PT_Limit);
                    }
                    foreach (string obj in this.OrderTypesTemp)
                    {
                        this.OrderTypes.Add(obj);
                    }
                    // For Any, dealers are looked up under Res.UFT_Pro; otherwise they are looked
                    // up by the exchange itself.
                    if (this.exchange == Res.UFT_Any)
                    {
                        this.ExchPcodeList = NorenStores.entityStore.GetDealers(Res.UFT_Pro);
                    }
                    else
                    {
                        this.ExchPcodeList = NorenStores.entityStore.GetDealers(this.exchange);
                    }
                    // The first dealer code is preselected. An empty list leaves Exch_Pcode as it
                    // was.
                    if (this.ExchPcodeList.Count > 0)
                    {
                        this.Exch_Pcode = this.ExchPcodeList[0];
                    }
                }
                catch
                {
                }
            }
        }

        public string QtyLabel
        {
            get
            {
                return this.qtyLabel;
            }
            set
            {
                if (string.Equals(this.qtyLabel, value, StringComparison.Ordinal))
                {
                    return;
                }
                this.qtyLabel = value;
                this.OnPropertyChanged(nameof(QtyLabel));
            }
        }

        public long AvailableQty
        {
            get
            {
                return this.availableQty;
            }
            set
            {
                if (this.availableQty == value)
                {
                    return;
                }
                this.availableQty = value;
                this.OnPropertyChanged(nameof(AvailableQty));
            }
        }

        public string Price
        {
            get
            {
                return this.price;
            }
            set
            {
                if (string.Equals(this.price, value, StringComparison.Ordinal))
                {
                    return;
                }
                this.price = value;
                this.OnPropertyChanged(nameof(Price));
            }
        }

        /// <summary>
        /// Changing the quantity also refreshes the remaining-quantity label shown next to it.
        /// </summary>
        public string Qty
        {
            get
            {
                return this.qty;
            }
            set
            {
                if (string.Equals(this.qty, value, StringComparison.Ordinal))
                {
                    return;
                }
                if (value == null)
                {
                    return;
                }
                try
                {
                    this.qty = value;
                    this.OnPropertyChanged(nameof(Qty));
                    // The label is the scrip's unit text followed by AvailableQty minus the
                    // entered quantity. For example, with AvailableQty 100 and Qty "30", the
                    // number shown is 70. If the text is not numeric, the result depends on
                    // UFT_Convertor.GetLongValue.
                    this.QtyLabel = NorenStores.settingsStore.scripUnitText(this.CurrentScrip?.UnitText) + (this.AvailableQty - UFT_Convertor.GetLongValue(this.qty)).ToString();
                }
                catch
                {
                }
            }
        }

        public string BasketInitUserId
        {
            get
            {
                return this.basketInitUserId;
            }
            set
            {
                if (string.Equals(this.basketInitUserId, value, StringComparison.Ordinal))
                {
                    return;
                }
                this.basketInitUserId = value;
                this.OnPropertyChanged(nameof(BasketInitUserId));
            }
        }

        public string UserId
        {
            get
            {
                return this.userId;
            }
            set
            {
                if (string.Equals(this.userId, value, StringComparison.Ordinal))
                {
                    return;
                }
                this.userId = value;
                this.OnPropertyChanged(nameof(UserId));
            }
        }

        public string SelectedSubLineUser
        {
            get
            {
                return this.selectedSubLineUser;
            }
            set
            {
                if (string.Equals(this.selectedSubLineUser, value, StringComparison.Ordinal))
                {
                    return;
                }
                this.selectedSubLineUser = value;
                this.OnPropertyChanged(nameof(SelectedSubLineUser));
            }
        }

        public string PriceType
        {
            get
            {
                return this.priceType;
            }
            set
            {
                if (string.Equals(this.priceType, value, StringComparison.Ordinal))
                {
                    return;
                }
                this.priceType = value;
                this.OnPropertyChanged(nameof(PriceType));
            }
        }

        /// <summary>
        /// Besides the flag, the setter moves focus and the default button between the add-to-list
        /// button and the other action button, so Enter triggers the action that matches the mode.
        /// </summary>
        public bool CheckMultiline
        {
            get
            {
                return this.checkMultiline;
            }
            set
            {
                if (this.checkMultiline == value)
                {
                    return;
                }
                this.checkMultiline = value;
                this.OnPropertyChanged(nameof(CheckMultiline));
                if (this.bcslw != null)
                {
                    // In multi-line mode, the add-to-list button becomes the default and gets
                    // focus. In single mode, AddOPButton takes both.
                    if (this.checkMultiline)
                    {
                        this.bcslw.AddCreateSubLine.Focus();
                        this.bcslw.AddCreateSubLine.IsDefault = true;
                        this.bcslw.AddOPButton.IsDefault = false;
                        return;
                    }
                    this.bcslw.AddOPButton.Focus();
                    this.bcslw.AddCreateSubLine.IsDefault = false;
                    this.bcslw.AddOPButton.IsDefault = true;
                }
            }
        }

        public string SoftLimitPrice
        {
            get
            {
                return this.softLimitPrice;
            }
            set
            {
                if (string.Equals(this.softLimitPrice, value, StringComparison.Ordinal))
                {
                    return;
                }
                this.softLimitPrice = value;
                this.OnPropertyChanged(nameof(SoftLimitPrice));
            }
        }

        /// <summary>
        /// Reads the user list straight from the store on every access. The setter stores nothing;
        /// it compares the store's list with the given value and only raises the notification.
        /// </summary>
        public ObservableCollection<string> EnabledUser
        {
            get
            {
                return NorenStores.userData.get_UserList();
            }
            set
            {
                if (object.Equals(this.EnabledUser, value))
                {
                    return;
                }
                this.OnPropertyChanged(nameof(EnabledUser));
            }
        }

        /// <summary>
        /// Transaction types are fetched from the store on each read. ResetorderEntryNew searches
        /// the result for the Buy entry.
        /// </summary>
        public List<string> TransTypes
        {
            get
            {
                return NorenStores.userData.GetTransTypes(string.Empty);
            }
        }

        public string PlaceCreateSubLineBtn
        {
            get
            {
                return this.createSubLineBtn;
            }
            set
            {
                if (string.Equals(this.createSubLineBtn, value, StringComparison.Ordinal))
                {
                    return;
                }
                this.createSubLineBtn = value;
                this.OnPropertyChanged(nameof(PlaceCreateSubLineBtn));
            }
        }

        public MultiLU_ItemData SelectedLineItem
        {
            get
            {
                return this.selectedLineItem;
            }
            set
            {
                if (object.Equals(this.selectedLineItem, value))
                {
                    return;
                }
                this.selectedLineItem = value;
                this.OnPropertyChanged(nameof(SelectedLineItem));
            }
        }

        public MultiLU_ItemData ModifyItem
        {
            get
            {
                return this.modifyItem;
            }
            set
            {
                if (object.Equals(this.modifyItem, value))
                {
                    return;
                }
                this.modifyItem = value;
                this.OnPropertyChanged(nameof(ModifyItem));
            }
        }

        public ObservableCollection<MultiLU_ItemData> SelectedItems
        {
            get
            {
                return this.selectedItems;
            }
            set
            {
                if (object.Equals(this.selectedItems, value))
                {
                    return;
                }
                this.selectedItems = value;
                this.OnPropertyChanged(nameof(SelectedItems));
            }
        }

        public MultiLU_ItemData curSelectedLineItem
        {
            get
            {
                return this.selectedGridItem;
            }
            set
            {
                if (object.Equals(this.selectedGridItem, value))
                {
                    return;
                }
                this.selectedGridItem = value;
                this.OnPropertyChanged(nameof(curSelectedLineItem));
            }
        }

        public bool EnableCreateSubLineBtn
        {
            get
            {
                return this.enableCreateSubLineBtn;
            }
            set
            {
                if (this.enableCreateSubLineBtn == value)
                {
                    return;
                }
                this.enableCreateSubLineBtn = value;
                this.OnPropertyChanged(nameof(EnableCreateSubLineBtn));
            }
        }

        public MarketWatchItem CurrentScrip
        {
            get
            {
                return this.currentScrip;
            }
            set
            {
                if (object.Equals(this.currentScrip, value))
                {
                    return;
                }
                this.currentScrip = value;
                this.OnPropertyChanged(nameof(CurrentScrip));
            }
        }

        public BluCreateSublineViewModel CurrentViewModel
        {
            get
            {
                return this.currentViewModel;
            }
            set
            {
                if (object.Equals(this.currentViewModel, value))
                {
                    return;
                }
                this.currentViewModel = value;
                this.OnPropertyChanged(nameof(CurrentViewModel));
            }
        }

        public List<string> EnabledExch
        {
            get
            {
                return this.enabledExch;
            }
            set
            {
                if (object.Equals(this.enabledExch, value))
                {
                    return;
                }
                this.enabledExch = value;
                this.OnPropertyChanged(nameof(EnabledExch));
            }
        }

        public ObservableCollection<string> OrderTypes
        {
            get
            {
                return this.orderTypes;
            }
            set
            {
                if (object.Equals(this.orderTypes, value))
                {
                    return;
                }
                this.orderTypes = value;
                this.OnPropertyChanged(nameof(OrderTypes));
            }
        }

        public List<string> OrderTypesTemp
        {
            get
            {
                return this.orderTypesTemp;
            }
            set
            {
                if (object.Equals(this.orderTypesTemp, value))
                {
                    return;
                }
                this.orderTypesTemp = value;
                this.OnPropertyChanged(nameof(OrderTypesTemp));
            }
        }

        public string SelectedOrderType
        {
            get
            {
                return this.selectedOrderType;
            }
            set
            {
                if (string.Equals(this.selectedOrderType, value, StringComparison.Ordinal))
                {
                    return;
                }
                this.selectedOrderType = value;
                this.OnPropertyChanged(nameof(SelectedOrderType));
            }
        }

        public string BasketOrdId
        {
            get
            {
                return this.basketOrdId;
            }
            set
            {
                if (string.Equals(this.basketOrdId, value, StringComparison.Ordinal))
                {
                    return;
                }
                this.basketOrdId = value;
                this.OnPropertyChanged(nameof(BasketOrdId));
            }
        }

        public string ExecType
        {
            get
            {
                return this.execType;
            }
            set
            {
                if (string.Equals(this.execType, value, StringComparison.Ordinal))
                {
                    return;
                }
                this.execType = value;
                this.OnPropertyChanged(nameof(ExecType));
            }
        }

        public bool IsModifyMode
        {
            get
            {
                return this.isModifyMode;
            }
            set
            {
                if (this.isModifyMode == value)
                {
                    return;
                }
                this.isModifyMode = value;
                this.OnPropertyChanged(nameof(IsModifyMode));
            }
        }

        public bool IsMultilineEnabled
        {
            get
            {
                return this.isMultilineEnabled;
            }
            set
            {
                if (this.isMultilineEnabled == value)
                {
                    return;
                }
                this.isMultilineEnabled = value;
                this.OnPropertyChanged("IsMultilineEnabled");
            }
        }

        public LineBookItem CurrentLineItem
        {
            get
            {
                return this.currentLineItem;
            }
            set
            {
                if (object.Equals(this.currentLineItem, value))
                {
                    return;
                }
                this.currentLineItem = value;
                this.OnPropertyChanged(nameof(CurrentLineItem));
            }
        }

        public LineBookItem CurrentUnderLineItem
        {
            get
            {
                return this.currentUnderLineItem;
            }
            set
            {
                if (object.Equals(this.currentUnderLineItem, value))
                {
                    return;
                }
                this.currentUnderLineItem = value;
                this.OnPropertyChanged(nameof(CurrentUnderLineItem));
            }
        }

        public bool IsBuy
        {
            get
            {
                return this.isBuy;
            }
            set
            {
                if (this.isBuy == value)
                {
                    return;
                }
                this.isBuy = value;
                this.OnPropertyChanged(nameof(IsBuy));
            }
        }

        public Brush OE_Color
        {
            get
            {
                return this.oE_Color;
            }
            set
            {
                if (object.Equals(this.oE_Color, value))
                {
                    return;
                }
                this.oE_Color = value;
                this.OnPropertyChanged("OE_Color");
            }
        }

        public string DefBtnText
        {
            get
            {
                return this.defBtnText;
            }
            set
            {
                if (string.Equals(this.defBtnText, value, StringComparison.Ordinal))
                {
                    return;
                }
                this.defBtnText = value;
                this.OnPropertyChanged(nameof(DefBtnText));
            }
        }

        public string Percentage
        {
            get
            {
                return this.percentage;
            }
            set
            {
                if (string.Equals(this.percentage, value, StringComparison.Ordinal))
                {
                    return;
                }
                this.percentage = value;
                this.OnPropertyChanged(nameof(Percentage));
            }
        }

        public string Token
        {
            get
            {
                return this.token;
            }
            set
            {
                if (string.Equals(this.token, value, StringComparison.Ordinal))
                {
                    return;
                }
                this.token = value;
                this.OnPropertyChanged(nameof(Token));
            }
        }

        /// <summary>
        /// Service targets come directly from the store's shared collection.
        /// </summary>
        public ObservableCollection<string> serviceTarget
        {
            get
            {
                return NorenStores.bluStore.serviceTarget;
            }
        }

        public string selectedServie
        {
            get
            {
                return this.selectedService;
            }
            set
            {
                if (string.Equals(this.selectedService, value, StringComparison.Ordinal))
                {
                    return;
                }
                this.selectedService = value;
                this.OnPropertyChanged(nameof(selectedServie));
            }
        }

        public bool IsMktOrder
        {
            get
            {
                return this.isMktOrder;
            }
            set
            {
                if (this.isMktOrder == value)
                {
                    return;
                }
                this.isMktOrder = value;
                this.OnPropertyChanged(nameof(IsMktOrder));
            }
        }

        public bool IsManualFill
        {
            get
            {
                return this.isManualFill;
            }
            set
            {
                if (this.isManualFill == value)
                {
                    return;
                }
                this.isManualFill = value;
                this.OnPropertyChanged(nameof(IsManualFill));
            }
        }

        public bool IsAnyMode
        {
            get
            {
                return this.isAnyMode;
            }
            set
            {
                if (this.isAnyMode == value)
                {
                    return;
                }
                this.isAnyMode = value;
                this.OnPropertyChanged(nameof(IsAnyMode));
            }
        }

        /// <summary>
        /// The five commands wired in the constructor exist from construction. cmdMinimizeOE and
        /// cmdCloseOE stay null until Init runs.
        /// </summary>
        public RelayCommand cmdCreateSubLine
        {
            get
            {
                return this.createSubLineCommand;
            }
            set
            {
                if (object.Equals(this.createSubLineCommand, value))
                {
                    return;
                }
                this.createSubLineCommand = value;
                this.OnPropertyChanged(nameof(cmdCreateSubLine));
            }
        }

        public RelayCommand cmdAddToSubLine
        {
            get
            {
                return this.addToSubLineCommand;
            }
            set
            {
                if (object.Equals(this.addToSubLineCommand, value))
                {
                    return;
                }
                this.addToSubLineCommand = value;
                this.OnPropertyChanged(nameof(cmdAddToSubLine));
            }
        }

        public RelayCommand cmdClearSubLine
        {
            get
            {
                return this.clearSubLineCommand;
            }
            set
            {
                if (object.Equals(this.clearSubLineCommand, value))
                {
                    return;
                }
                this.clearSubLineCommand = value;
                this.OnPropertyChanged(nameof(cmdClearSubLine));
            }
        }

        public RelayCommand cmdMinimizeOE
        {
            get
            {
                return this.minimizeOECommand;
            }
            set
            {
                if (object.Equals(this.minimizeOECommand, value))
                {
                    return;
                }
                this.minimizeOECommand = value;
                this.OnPropertyChanged("cmdMinimizeOE");
            }
        }

        public RelayCommand cmdCloseOE
        {
            get
            {
                return this.closeOECommand;
            }
            set
            {
                if (object.Equals(this.closeOECommand, value))
                {
                    return;
                }
                this.closeOECommand = value;
                this.OnPropertyChanged("cmdCloseOE");
            }
        }

        public RelayCommand cmdDelete
        {
            get
            {
                return this.deleteCommand;
            }
            set
            {
                if (object.Equals(this.deleteCommand, value))
                {
                    return;
                }
                this.deleteCommand = value;
                this.OnPropertyChanged(nameof(cmdDelete));
            }
        }

        public RelayCommand cmdModifySelectedItem
        {
            get
            {
                return this.modifySelectedItemCommand;
            }
            set
            {
                if (object.Equals(this.modifySelectedItemCommand, value))
                {
                    return;
                }
                this.modifySelectedItemCommand = value;
                this.OnPropertyChanged(nameof(cmdModifySelectedItem));
            }
        }

        /// <summary>
        /// Binds the window and creates the window-level commands. It must run before setValue,
        /// modifyLineItem or any command, because those touch bcslw without checking it.
        /// </summary>
        public void Init(BluCreateSubLineWindow bcslw)
        {
            this.bcslw = bcslw;
            this.CurrentViewModel = NorenStores.bluCreateSublineViewModel;
            this.cmdMinimizeOE = new RelayCommand(new Action(this.MinimizeOE));
            this.cmdCloseOE = new RelayCommand(new Action(this.CloseOE));
        }

        /// <summary>
        /// CurrentScrip is cleared first, so it stays null when the search has no selection.
        /// Otherwise the trading symbol is copied and the price and quantity boxes are rebound to
        /// the new scrip.
        /// </summary>
        private void UpdateCurrentScrip()
        {
            if (this.bcslw != null)
            {
                this.CurrentScrip = null;
                MarketWatchItem cm = this.bcslw.scrip_search.GetSelectedItem();
                if (cm != null)
                {
                    this.TradingSymbol = cm.Trading_Symbol;
                    this.UpdateLocalView(cm);
                }
            }
        }

        /// <summary>
        /// Prepares the window to create sub-lines under the given line: it copies the line's
        /// fields, trims the order types to match the line's price type, selects client or pro, and
        /// computes the quantities that bound the new sub-lines. isUA only matters for branch-off
        /// lines, where it picks the UA or Native service.
        /// </summary>
        public void setValue(LineBookItem toSet, bool isUA)
        {
            if (toSet == null)
            {
                return;
            }
            this.CurrentLineItem = toSet;
            this.CurrentUnderLineItem = toSet;
            // This label uses the scrip that was current before UpdateLocalView runs on the next
            // line. It is recomputed with the new scrip near the end of this method.
            this.QtyLabel = NorenStores.settingsStore.scripUnitText(this.CurrentScrip?.UnitText) + toSet.UnAllocatedQty.ToString();
            this.UpdateLocalView(toSet.ScripInfo);
            // Assigning the empty string first defeats the Exchange setter's equality check. The
            // order types and dealer list are therefore rebuilt even when the line is on the
            // exchange already shown.
            this.Exchange = string.Empty;
            this.Exchange = toSet.ExchSeg;
            this.TradingSymbol = toSet.TradSym;
            this.UserId = toSet.UserId;
            this.BasketInitUserId = toSet.BktInitiatorUserId;
            // The exchange rebuild above may not offer Market. It is appended here before the
            // line's own price type is selected.
            if (toSet.PriceType == Res.PT_Market)
            {
                this.OrderTypes.Add(Res.PT_Market);
            }
            this.SelectedOrderType = toSet.PriceType;
            this.AccountId = toSet.AccId;
            this.TransType = toSet.TransType;
            this.LineOrdId = toSet.LineOrdId;
            this.IsBuy = (toSet.TransType == Res.UFT_Buy);
            // For lines of market-like types, IsMktOrder is set and the list is trimmed. A BestLmt
            // or BestMkt line loses Limit and Market, while a Market line loses SL and BestLmt.
            // Limit and SL lines keep the full list.
            if (toSet.PriceType == Res.PT_BestLmt || toSet.PriceType == Res.PT_BestMkt || toSet.PriceType == Res.PT_Market)
            {
                this.IsMktOrder = true;
                if (this.CurrentLineItem.PriceType != Res.PT_Market)
                {
                    if (this.OrderTypes.Contains(Res.PT_Limit))
                    {
                        this.OrderTypes.Remove(Res.PT_Limit);
                    }
                    if (this.OrderTypes.Contains(Res.PT_Market))
                    {
                        this.OrderTypes.Remove(Res.PT_Market);
                    }
                }
                else
                {
                    if (this.OrderTypes.Contains(Res.PT_SL))
                    {
                        this.OrderTypes.Remove(Res.PT_SL);
                    }
                    if (this.OrderTypes.Contains(Res.PT_BestLmt))
                    {
                        this.OrderTypes.Remove(Res.PT_BestLmt);
                    }
                }
            }
            else
            {
                this.IsMktOrder = false;
            }
            // Resets the colour, button text, mode flags, scrip search and account search for the
            // line's side. This happens before the account is set below, so the account set here
            // is the one left in place.
            this.OrderType_DataChanged(this.IsBuy ? UFTConstants.ScreenAction.Buy : UFTConstants.ScreenAction.Sell);
            // A client line selects the account in the account search. Any other CustFirm value is
            // treated as pro, and its account id is used as the dealer code.
            if (toSet.CustFirm == Res.XCP_c)
            {
                this.IsCli = true;
                this.bcslw.accSearch.SetAccount(toSet.AccId, false, string.Empty);
            }
            else
            {
                this.IsPro = true;
                this.Exch_Pcode = toSet.AccId;
            }
            // The line's soft limit price, when present, is preferred as the default price over
            // its fill price.
            if (!string.IsNullOrEmpty(toSet.SoftLimitPrice))
            {
                this.Price = toSet.SoftLimitPrice.ToString();
            }
            else
            {
                this.Price = toSet.PriceTofill.ToString();
            }
            this.WindowTitle = Res.UFT_UABook + toSet.LineOrdId;
            this.BasketOrdId = toSet.BasketOrdId;
            this.ExecType = toSet.ExecType;
            this.UnAllocatedQty = toSet.UnAllocatedQty;
            this.branchOffItem = null;
            // The quantity the line can still give out is Qtytofill minus AllocatedQty. For
            // example, 500 to fill with 200 allocated allows 300. A branch-off line replaces this
            // with the branch-off line's UnPlacedQty and disables multi-line entry.
            this.AvailableQty = toSet.Qtytofill - toSet.AllocatedQty;
            if (toSet.IsBranchOffLine)
            {
                this.IsMultilineEnabled = false;
                this.branchOffItem = toSet.GetBranchOffInd();
                if (this.branchOffItem != null)
                {
                    this.AvailableQty = this.branchOffItem.UnPlacedQty;
                }
                this.selectedServie = (isUA ? Res.UFT_UA : Res.UFT_Native);
            }
            // The final label uses UnAllocatedQty rather than AvailableQty. With 300 unallocated
            // and the current Qty "0", it shows 300.
            this.QtyLabel = NorenStores.settingsStore.scripUnitText(this.CurrentScrip?.UnitText) + (this.UnAllocatedQty - UFT_Convertor.GetLongValue(this.Qty.ToString())).ToString();
            this.BasketSubLineList.Clear();
            // The quantity box is pre-filled with the whole unallocated quantity and focused for
            // entry.
            this.bcslw.txtOrderQty.Text = toSet.UnAllocatedQty.ToString();
            this.bcslw.txtOrderQty.Focus();
        }

        /// <summary>
        /// Applies a side and a mode. Buy and Sell prepare the window for a new sub-line: they
        /// clear the modify flag, enable multi-line entry, enable the user choice and clear the
        /// manual-fill flag. ModifyBuy and ModifySell set modify mode, disable multi-line entry and
        /// set the title from the under-line's sub-line id. Other values change nothing.
        /// </summary>
        public void OrderType_DataChanged(UFTConstants.ScreenAction action)
        {
            switch (action)
            {
                case UFTConstants.ScreenAction.Buy:
                    this.OE_Color = UFTConstants.BuyColor;
                    this.PlaceCreateSubLineBtn = Res.UFT_BUY_Btn;
                    this.IsBuy = true;
                    this.IsModifyMode = false;
                    this.CheckMultiline = false;
                    this.IsMultilineEnabled = true;
                    this.IsUserEnabled = true;
                    this.IsManualFill = false;
                    if (this.bcslw != null)
                    {
                        // For an Any exchange, the scrip search is opened in Any mode on the
                        // exchange of the under-line's segment and preset to its scrip. This
                        // dereferences CurrentUnderLineItem, so it must already be set. Otherwise
                        // the search is set from Exchange and Token.
                        if (this.Exchange == Res.UFT_Any)
                        {
                            this.IsAnyMode = true;
                            this.bcslw.scrip_search.EnableAny(true);
                            this.bcslw.scrip_search.ResetWatchScrip();
                            this.bcslw.scrip_search.SetExchangeIfAny(NorenStores.userData.GetExgOfSegment(this.CurrentUnderLineItem.Segment));
                            this.bcslw.scrip_search.SetScrip(this.CurrentUnderLineItem?.ScripInfo, false);
                        }
                        else
                        {
                            this.IsAnyMode = false;
                            this.bcslw.scrip_search.EnableAny(false);
                            this.bcslw.scrip_search.SetScrip(this.Exchange, this.Token, false);
                        }
                        // An empty account is filled from the blocked PROs when unsubscribed
                        // clients exist, and then pushed into the account search.
                        if (string.IsNullOrEmpty(this.AccountId) && NorenStores.entityStore != null && NorenStores.entityStore.GetUnsubscribedClients().Count > 0)
                        {
                            this.AccountId = NorenStores.entityStore.FillBlockedPROs();
                        }
                        this.bcslw.accSearch.SetAccount(this.AccountId, false, string.Empty);
                        return;
                    }
                    break;
                case UFTConstants.ScreenAction.Sell:
                    this.OE_Color = UFTConstants.SellColor;
                    this.PlaceCreateSubLineBtn = Res.UFT_BUY_Btn;
                    this.IsBuy = false;
                    this.CheckMultiline = false;
                    this.IsModifyMode = false;
                    this.IsMultilineEnabled = true;
                    this.IsUserEnabled = true;
                    this.IsManualFill = false;
                    if (this.bcslw != null)
                    {
                        if (this.Exchange == Res.UFT_Any)
                        {
                            this.IsAnyMode = true;
                            this.bcslw.scrip_search.EnableAny(true);
                            this.bcslw.scrip_search.ResetWatchScrip();
                            this.bcslw.scrip_search.SetExchangeIfAny(NorenStores.userData.GetExgOfSegment(this.CurrentUnderLineItem.Segment));
                            this.bcslw.scrip_search.SetScrip(this.CurrentUnderLineItem.ScripInfo, false);
                        }
                        else
                        {
                            this.IsAnyMode = false;
                            this.bcslw.scrip_search.EnableAny(false);
                            this.bcslw.scrip_search.SetScrip(this.Exchange, this.Token, false);
                        }
                        if (string.IsNullOrEmpty(this.AccountId) && NorenStores.entityStore != null && NorenStores.entityStore.GetUnsubscribedClients().Count > 0)
                        {
                            this.AccountId = NorenStores.entityStore.FillBlockedPROs();
                        }
                        this.bcslw.accSearch.SetAccount(this.AccountId, false, string.Empty);
                        return;
                    }
                    break;
                case UFTConstants.ScreenAction.ModifyBuy:
                    this.OE_Color = UFTConstants.BuyColor;
                    this.PlaceCreateSubLineBtn = Res.UFT_Modify;
                    this.IsBuy = true;
                    this.IsModifyMode = true;
                    this.CheckMultiline = false;
                    this.IsMultilineEnabled = false;
                    if (this.bcslw != null)
                    {
                        // Modify modes clear the account search first. setValue and modifyLineItem
                        // select the client account again afterwards for client lines.
                        this.bcslw.accSearch.SetAccount(string.Empty, false, string.Empty);
                        if (this.Exchange == Res.UFT_Any)
                        {
                            this.IsAnyMode = true;
                            this.bcslw.scrip_search.EnableAny(true);
                            this.bcslw.scrip_search.ResetWatchScrip();
                            this.bcslw.scrip_search.SetExchangeIfAny(NorenStores.userData.GetExgOfSegment(this.CurrentUnderLineItem.Segment));
                            this.bcslw.scrip_search.SetScrip(this.CurrentUnderLineItem.ScripInfo, false);
                        }
                        else
                        {
                            // For a named exchange, the search is reset, filtered to that exchange
                            // and preset to the under-line's scrip.
                            this.IsAnyMode = false;
                            this.bcslw.scrip_search.EnableAny(false);
                            this.bcslw.scrip_search.ResetWatchScrip();
                            this.bcslw.scrip_search.SetExchangeFilter(this.Exchange);
                            this.bcslw.scrip_search.SetScrip(this.CurrentUnderLineItem.ScripInfo, false);
                        }
                    }
                    // Manual fill takes precedence over plain modify. Clearing IsModifyMode here
                    // makes CreateSubLine route to SendManualFillRequest, and the button and title
                    // switch to manual fill.
                    if (this.IsManualFill)
                    {
                        this.IsModifyMode = false;
                        this.PlaceCreateSubLineBtn = Res.UFT_ManualFill;
                        this.WindowTitle = Res.UFT_LineOrderID_Manual + this.CurrentUnderLineItem.SubLineOrdId;
                        return;
                    }
                    // An already manually filled under-line is shown as view-only, with the
                    // matching button text and title.
                    if (this.IsManualFilledUnderLine)
                    {
                        this.PlaceCreateSubLineBtn = Res.UFT_ViewOnly;
                        this.WindowTitle = Res.UFT_LineOrderID_View + this.CurrentUnderLineItem.SubLineOrdId;
                        return;
                    }
                    this.WindowTitle = Res.UFT_LineOrderID_Modify + this.CurrentUnderLineItem.SubLineOrdId;
                    return;
                case UFTConstants.ScreenAction.ModifySell:
                    this.OE_Color = UFTConstants.SellColor;
                    this.PlaceCreateSubLineBtn = Res.UFT_Modify;
                    this.IsBuy = false;
                    this.IsModifyMode = true;
                    this.CheckMultiline = false;
                    this.IsMultilineEnabled = false;
                    if (this.bcslw != null)
                    {
                        this.bcslw.accSearch.SetAccount(string.Empty, false, string.Empty);
                        if (this.Exchange == Res.UFT_Any)
                        {
                            this.IsAnyMode = true;
                            this.bcslw.scrip_search.EnableAny(true);
                            this.bcslw.scrip_search.ResetWatchScrip();
                            this.bcslw.scrip_search.SetExchangeIfAny(NorenStores.userData.GetExgOfSegment(this.CurrentUnderLineItem.Segment));
                            this.bcslw.scrip_search.SetScrip(this.CurrentUnderLineItem.ScripInfo, false);
                        }
                        else
                        {
                            this.IsAnyMode = false;
                            this.bcslw.scrip_search.EnableAny(false);
                            this.bcslw.scrip_search.ResetWatchScrip();
                            this.bcslw.scrip_search.SetExchangeFilter(this.Exchange);
                            this.bcslw.scrip_search.SetScrip(this.CurrentUnderLineItem.ScripInfo, false);
                        }
                    }
                    if (this.IsManualFill)
                    {
                        this.IsModifyMode = false;
                        this.PlaceCreateSubLineBtn = Res.UFT_ManualFill;
                        this.WindowTitle = Res.UFT_LineOrderID_Manual + this.CurrentUnderLineItem.SubLineOrdId;
                        return;
                    }
                    if (this.IsManualFilledUnderLine)
                    {
                        this.PlaceCreateSubLineBtn = Res.UFT_ViewOnly;
                        this.WindowTitle = Res.UFT_LineOrderID_View + this.CurrentUnderLineItem.SubLineOrdId;
                        return;
                    }
                    this.WindowTitle = Res.UFT_LineOrderID_Modify + this.CurrentUnderLineItem.SubLineOrdId;
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Re-reads the selected scrip from the search control. CurrentScrip stays null when
        /// nothing is selected.
        /// </summary>
        public void UpdateLocalView()
        {
            if (this.bcslw != null)
            {
                this.CurrentScrip = null;
                MarketWatchItem cm = this.bcslw.scrip_search.GetSelectedItem();
                if (cm != null)
                {
                    this.UpdateLocalView(cm);
                }
            }
        }

        /// <summary>
        /// Binds the three numeric boxes to the scrip so they can format and check against it, and
        /// keeps its token. A null item, or one without ScripInfo, unbinds the boxes and clears
        /// Token. ResetOrderEntry relies on this by passing null.
        /// </summary>
        public void UpdateLocalView(MarketWatchItem cm)
        {
            this.CurrentScrip = cm;
            if (this.CurrentScrip != null && this.CurrentScrip.ScripInfo != null)
            {
                this.bcslw.txtOrderQty.SetScripInfo(this.CurrentScrip.ScripInfo);
                this.bcslw.txt_Price.SetScripInfo(this.CurrentScrip.ScripInfo);
                this.bcslw.txtSoftPrice.SetScripInfo(this.CurrentScrip.ScripInfo);
                this.Token = cm.Token;
                return;
            }
            this.bcslw.txtOrderQty.SetScripInfo(null);
            this.bcslw.txt_Price.SetScripInfo(null);
            this.bcslw.txtSoftPrice.SetScripInfo(null);
            this.Token = string.Empty;
        }

        /// <summary>
        /// After the order type changed: the disclosed quantity box is usable only while its text
        /// may be edited.
        /// </summary>
        public void ShowDQBox_OnEdit()
        {
            if (this.bcslw == null)
            {
                return;
            }
            this.bcslw.txt_Disclosed_Quantity.IsEnabled = this.bcslw.txt_Disclosed_Quantity.IsTextEditable;
        }

        /// <summary>
        /// The form is reset to Add mode before asking about the queue. The queued sub-lines are
        /// dropped only when the dialog returns 1, the value this code treats as Yes. The label is
        /// then recomputed from AvailableQty and the current quantity.
        /// </summary>
        public void ClearSubLine()
        {
            this.ResetorderEntryNew(false);
            if (this.BasketSubLineList.Count > 0 && UFT_Helper.ShowMessageBox(this.bcslw, Res.BcslOrderEntry, Res.UFT_SubLnExstRemove, MsgBoxButtons.Yes_No, IconType.Question, true, string.Empty) == 1)
            {
                this.BasketSubLineList.Clear();
                this.QtyLabel = NorenStores.settingsStore.scripUnitText(this.CurrentScrip?.UnitText) + (this.AvailableQty - UFT_Convertor.GetLongValue(this.qty)).ToString();
            }
        }

        /// <summary>
        /// In multi-line mode, the form check is skipped because AddToSubLine runs IsValid before
        /// it queues each entry. Modify mode comes first, then manual fill, then creation. Manual
        /// fill is reachable because OrderType_DataChanged clears IsModifyMode when IsManualFill is
        /// set.
        /// </summary>
        public void CreateSubLine()
        {
            if (!this.CheckMultiline && !this.IsValid())
            {
                return;
            }
            if (this.IsModifyMode)
            {
                this.ModifySubLine();
                return;
            }
            if (this.IsManualFill)
            {
                this.SendManualFillRequest();
                return;
            }
            this.SendCreateSubLineRequest();
        }

        public void SendManualFillRequest()
        {
            BasketOrderParams boParams;
            ScripData scripData = null;
            // Reads the scrip from the search's selected item. This needs a selection, because the
            // item is dereferenced before the null test on its ScripInfo.
            scripData = this.bcslw.scrip_search.GetSelectedItem().ScripInfo;
            // IsValid runs again here, independently of CreateSubLine's own check.
            if (scripData != null && this.IsValid())
            {
                boParams = new BasketOrderParams();
                DataValidator.SetTimeStamp(boParams);
                boParams.OrdSrc = Res.OrdSrc_EiasyFriend;
                // The entered quantity is converted to the exchange quantity with the scrip. The
                // price is sent only when the text is not empty, converted with PriceConvertor
                // against the same scrip.
                boParams.QtyToFill = UFT_Convertor.GetActualQty(UFT_Convertor.GetLongValue(this.Qty), scripData);
                if (!string.IsNullOrEmpty(this.Price))
                {
                    boParams.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(this.Price, scripData);
                }
                boParams.AcctId = this.bcslw.accSearch.__getSelectedViewId();
                boParams.UserId = NorenStores.userData.LoggedInUser;
                boParams.BasketOrderId = UFT_Convertor.GetULongValue(this.BasketOrdId);
                boParams.ExecutionMode = Res.Exec_Normal;
                // The ids are parsed from the under-line item, so the request targets the sub-line
                // being edited rather than the parent line.
                boParams.LineOrderId = UFT_Convertor.GetULongValue(this.CurrentUnderLineItem.LineOrdId);
                boParams.SubLineOwnerUserId = this.SelectedSubLineUser.ToString();
                boParams.SubLineOrderId = UFT_Convertor.GetULongValue(this.CurrentUnderLineItem.SubLineOrdId);
                // The create button stays disabled until something re-enables it, such as
                // OrderAction(Add) or a reset.
                this.EnableCreateSubLineBtn = false;
                // The accepted-action handler receives the broker's response. The record written
                // just below stores a label built from the basket, line and sub-line ids joined
                // with Res.UFT_Pipe.
                BluOrdBroker.BluManualFillBasketUnderLine(new OnResponse(NorenStores.NorenBlu_Handler.FHandle_Blu_CreateLine_Action_Accepted1), boParams);
                NorenStores.bluStore.SetQtyPriceForNextOrder(Res.UFT_Manual_Fill_sent + boParams.BasketOrderId.ToString() + Res.UFT_Pipe + boParams.LineOrderId.ToString() + Res.UFT_Pipe + boParams.SubLineOrderId.ToString(), false, false);
            }
            // CloseWindow runs whether or not the request was sent. With the close-on-place
            // setting off, it only refocuses the form.
            this.CloseWindow();
        }

        /// <summary>
        /// Sends a modification of the existing sub-line held in CurrentUnderLineItem. For a
        /// branch-off line, checkService first moves the quantity difference to or from the
        /// branch-off line. A false result aborts, a true result hides the window for a second, and
        /// null means no branch-off handling applies.
        /// </summary>
        public void ModifySubLine()
        {
            BasketOrderParams boParams;
            ScripData scripData = null;
            int decimalpoint;
            bool? serviceResult;
            long qty = 0L;
            scripData = this.bcslw.scrip_search.GetSelectedItem().ScripInfo;
            if (scripData != null)
            {
                serviceResult = this.checkService(ref qty, true, false);
                if (serviceResult == false)
                {
                    return;
                }
                if (serviceResult == true)
                {
                    // The window is hidden and the calling thread then sleeps for 1000 ms before
                    // the request is built. Because this runs from a command, that thread is the
                    // one that invoked the command.
                    this.bcslw.Hide();
                    Thread.Sleep(1000);
                }
                boParams = new BasketOrderParams();
                DataValidator.SetTimeStamp(boParams);
                boParams.OrdSrc = Res.OrdSrc_EiasyFriend;
                boParams.QtyToFill = UFT_Convertor.GetActualQty(UFT_Convertor.GetLongValue(this.Qty), scripData);
                if (!string.IsNullOrEmpty(this.Price))
                {
                    // A Market order with price Res.DefaultZero sends long.MaxValue as the price
                    // for buy and long.MinValue for sell, instead of converting the zero. An empty
                    // price text leaves PriceToFill unset.
                    if (this.SelectedOrderType == Res.PT_Market && this.Price == Res.DefaultZero)
                    {
                        boParams.PriceToFill = this.IsBuy ? long.MaxValue : long.MinValue;
                    }
                    else
                    {
                        boParams.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(this.Price, scripData);
                    }
                }
                // Client orders take the account from the account search and get CustFirm c. Pro
                // orders use the dealer code, when one is chosen, and get CustFirm p.
                if (this.IsCli)
                {
                    boParams.AcctId = this.bcslw.accSearch.__getSelectedViewId();
                    boParams.CustFirm = Res.XCP_c;
                }
                else
                {
                    if (!string.IsNullOrEmpty(this.Exch_Pcode))
                    {
                        boParams.AcctId = this.Exch_Pcode;
                    }
                    boParams.CustFirm = Res.XCP_p;
                }
                boParams.UserId = NorenStores.userData.LoggedInUser;
                boParams.BasketOrderId = UFT_Convertor.GetULongValue(this.BasketOrdId);
                boParams.ExecutionMode = Res.Exec_Normal;
                boParams.LineOrderId = UFT_Convertor.GetULongValue(this.CurrentUnderLineItem.LineOrdId);
                boParams.SubLineOwnerUserId = this.SelectedSubLineUser.ToString();
                boParams.SubLineOrderId = UFT_Convertor.GetULongValue(this.CurrentUnderLineItem.SubLineOrdId);
                boParams.PriceType = this.SelectedOrderType;
                // A missing soft limit is sent as long.MinValue rather than left unset.
                if (!string.IsNullOrEmpty(this.SoftLimitPrice))
                {
                    boParams.SoftPrice = PriceConvertor.ConvertRupeesToPaisa(this.SoftLimitPrice, scripData);
                }
                else
                {
                    boParams.SoftPrice = long.MinValue;
                }
                this.EnableCreateSubLineBtn = false;
                // For a manually filled under-line, the fill average price is sent as a scaled
                // integer plus its number of decimals. For example, a price of 123 and 45 around
                // the Res.UFT_CPDecimal separator gives decimalpoint 2 and FillAvgPrice 12345.
                // Without the separator, IndexOf returns -1, so the whole text length is used:
                // "150" gives 3 and 150000.
                if (this.IsManualFilledUnderLine)
                {
                    decimalpoint = this.Price.Substring(this.Price.IndexOf(Res.UFT_CPDecimal) + 1).Length;
                    boParams.FillAvgPrice = UFT_Convertor.DblToLongValue(UFT_Convertor.GetDoubleValue(this.Price) * Math.Pow(10.0, (double)decimalpoint));
                    boParams.FillAvgPricePrecision = decimalpoint;
                }
                // Sub-lines on the Any exchange are sent with the Res.UFT_SEGI segment instead of
                // the scrip's own segment.
                if (this.Exchange == Res.UFT_Any)
                {
                    boParams.Segment = Res.UFT_SEGI;
                }
                else
                {
                    boParams.Segment = scripData.Segment;
                }
                BluOrdBroker.BluModifySubLine(new OnResponse(NorenStores.NorenBlu_Handler.FHandle_BlueLine_GEM_Action_Accepted), boParams);
                // Records the modify request under a text label followed by the basket, line and
                // sub-line ids joined with Res.UFT_Pipe.
                NorenStores.bluStore.SetQtyPriceForNextOrder(string.Concat(new string[]
                {
                    "bl M SubLie ",
                    boParams.BasketOrderId.ToString(),
                    Res.UFT_Pipe,
                    boParams.LineOrderId.ToString(),
                    Res.UFT_Pipe,
                    boParams.SubLineOrderId.ToString()
                }), false, false);
            }
            this.CloseWindow();
        }

        /// <summary>
        /// Creates new sub-lines: either every queued entry in multi-line mode, or the single form
        /// entry. For UA service the single entry is instead passed to the store's branch-entry
        /// modify calls. Branch-off lines first have their quantity adjusted through checkService.
        /// </summary>
        public void SendCreateSubLineRequest()
        {
            BasketOrderParams boParams;
            ScripData scripData;
            bool modify;
            BasketOrderParams branchOffParams = null;
            long qty = 0L;
            scripData = this.bcslw.scrip_search.GetSelectedItem().ScripInfo;
            if (scripData == null)
            {
                return;
            }
            // The modify flag is true only for a branch-off line in single-entry mode with UA
            // service. checkService then leaves the branch-off change to this method, which gets
            // back the parameters and passes them on at the end.
            modify = false;
            if (this.CurrentLineItem.IsBranchOffLine && !this.CheckMultiline && this.selectedServie == Res.UFT_UA)
            {
                modify = true;
            }
            bool? serviceResult = this.checkService(ref qty, false, modify);
            if (serviceResult == false)
            {
                return;
            }
            if (serviceResult == true)
            {
                // With modify set, the branch-off line order is rebuilt for the new remaining
                // quantity returned through qty, and the window stays visible. Otherwise
                // checkService has already applied the change, and the window is hidden for a
                // second.
                if (modify)
                {
                    branchOffParams = NorenStores.bluStore.ModifyBranchOfflineLineOrder(qty, this.branchOffItem, modify, false);
                }
                else
                {
                    this.bcslw.Hide();
                    Thread.Sleep(1000);
                }
            }
            if (this.CheckMultiline)
            {
                // Multi-line mode with an empty queue warns and returns without closing the
                // window.
                if (this.BasketSubLineList.Count == 0)
                {
                    UFT_Helper.ShowMessageBox(this.bcslw, Res.UFT_Exceptions, Res.UFT_AddAlrtMsg, IconType.Warning);
                    return;
                }
                foreach (MultiLU_ItemData luItem in this.BasketSubLineList)
                {
                    boParams = new BasketOrderParams();
                    DataValidator.SetTimeStamp(boParams);
                    boParams.TradingSymbol = luItem.TrdSym;
                    boParams.ExchSeg = luItem.Exchange;
                    // The displayed Buy or Sell text is mapped to the transaction codes used in
                    // the request.
                    boParams.TransType = ((luItem.TransType == Res.UFT_Buy) ? Res.UFT_TransTypeB : Res.UFT_TransTypeS);
                    boParams.PriceType = luItem.PriceType;
                    boParams.OrdSrc = Res.OrdSrc_EiasyFriend;
                    // UA entries carry their algo execution data. If the passthrough text contains
                    // Res.UFT_IND, the request is flagged as an alert.
                    if (luItem.algoExe != null)
                    {
                        boParams.Algoexec = luItem.algoExe;
                        if (!string.IsNullOrEmpty(luItem.algoExe.Passthrough) && luItem.algoExe.Passthrough.Contains(Res.UFT_IND))
                        {
                            boParams.AlertInd = true;
                        }
                    }
                    // Each entry's quantity is checked against the scrip selected in the search. A
                    // failure returns from the loop, and the entries before it have already been
                    // sent.
                    if (!DataValidator.ValidateQty(luItem.QtyToFill.ToString(), scripData, this.bcslw.txtOrderQty, this.bcslw, Res.BcslOrederQty))
                    {
                        return;
                    }
                    // The SL price check is applied when the window's selected order type is SL,
                    // whatever the entry's own type is.
                    if (this.SelectedOrderType == Res.PT_SL && !DataValidator.ValidatePrice(luItem.PriceToFill.ToString(), scripData, this.bcslw.txt_Price, this.bcslw, Res.UFT_LabelPrice))
                    {
                        return;
                    }
                    boParams.QtyToFill = UFT_Convertor.GetActualQty(luItem.QtyToFill, scripData);
                    if (!string.IsNullOrEmpty(luItem.PriceToFill.ToString()))
                    {
                        // The market zero-price rule reads the window's Price and IsBuy. A Market
                        // entry sends long.MaxValue or long.MinValue when the form price is zero;
                        // otherwise the entry's own price is converted with its own scrip.
                        if (luItem.PriceType == Res.PT_Market && this.Price == Res.DefaultZero)
                        {
                            boParams.PriceToFill = ((this.IsBuy) ? long.MaxValue : long.MinValue);
                        }
                        else
                        {
                            boParams.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(luItem.PriceToFill, luItem.ScripInfo);
                        }
                    }
                    if (!string.IsNullOrEmpty(luItem.SoftPrice))
                    {
                        boParams.SoftPrice = PriceConvertor.ConvertRupeesToPaisa(luItem.SoftPrice, luItem.ScripInfo);
                    }
                    boParams.AcctId = luItem.AccountId;
                    boParams.CustFirm = luItem.CustFirm;
                    boParams.UserId = luItem.UserId;
                    boParams.BasketOrderId = UFT_Convertor.GetULongValue(luItem.BasketOrdId);
                    boParams.LineOrderId = UFT_Convertor.GetULongValue(luItem.LineOrdId);
                    boParams.SubLineOwnerUserId = luItem.SubLineOwnerId;
                    boParams.ExecutionMode = Res.Exec_Normal;
                    boParams.Token = scripData.Token;
                    // Client entries get the dealer code for their exchange and account. When no
                    // dealer is found, the code is reset rather than sent empty.
                    if (luItem.CustFirm == Res.XCP_c)
                    {
                        boParams.CpCode = NorenStores.entityStore.GetDealer(luItem.Exchange, boParams.AcctId);
                        if (string.IsNullOrEmpty(boParams.CpCode))
                        {
                            boParams.ResetCpCode();
                        }
                    }
                    if (luItem.Exchange == Res.UFT_Any)
                    {
                        boParams.Segment = Res.UFT_SEGI;
                    }
                    else
                    {
                        boParams.Segment = scripData.Segment;
                    }
                    // Each request is sent separately, with the rejection handler as its callback.
                    // The button stays disabled across the whole batch.
                    this.EnableCreateSubLineBtn = false;
                    BluOrdBroker.BluCreateSubLine(new OnResponse(NorenStores.NorenBlu_Handler.FHandle_Blu_Subline_Action_Rejected), boParams);
                }
            }
            else
            {
                // Single-entry UA service on a line that is not in branch-off modify mode hands
                // the form values to the store as one text. The fields are owner user, quantity,
                // price and soft limit, joined with Res.Pipe. The window then closes directly,
                // without CloseWindow.
                if (this.selectedServie == Res.UFT_UA && this.CurrentLineItem != null && !modify)
                {
                    string mdfyArg = this.SelectedSubLineUser + Res.Pipe + this.Qty + Res.Pipe + this.Price + Res.Pipe + this.SoftLimitPrice;
                    NorenStores.bluStore.ModifyBranchEntryOrder(new List<LineBookItem> { this.CurrentLineItem }, mdfyArg, -1);
                    this.bcslw.txt_Price.Text = string.Empty;
                    this.bcslw.Close();
                    return;
                }
                boParams = new BasketOrderParams();
                DataValidator.SetTimeStamp(boParams);
                boParams.TradingSymbol = this.TradingSymbol;
                boParams.ExchSeg = this.Exchange;
                boParams.TransType = ((this.TransType == Res.UFT_Buy) ? Res.UFT_TransTypeB : Res.UFT_TransTypeS);
                boParams.PriceType = this.SelectedOrderType.ToString();
                boParams.OrdSrc = Res.OrdSrc_EiasyFriend;
                boParams.QtyToFill = UFT_Convertor.GetActualQty(UFT_Convertor.GetLongValue(this.Qty), scripData);
                // Same market zero-price rule as in ModifySubLine: long.MaxValue for buy and
                // long.MinValue for sell.
                if (this.SelectedOrderType == Res.PT_Market && this.Price == Res.DefaultZero)
                {
                    boParams.PriceToFill = ((this.IsBuy) ? long.MaxValue : long.MinValue);
                }
                else
                {
                    boParams.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(this.Price, scripData);
                }
                // Client orders take the account from the account search and add the dealer code
                // for the exchange, which is reset when none is found. Pro orders use the selected
                // dealer code as the account.
                if (this.IsCli)
                {
                    boParams.AcctId = this.bcslw.accSearch.__getSelectedViewId();
                    boParams.CustFirm = Res.XCP_c;
                    boParams.CpCode = NorenStores.entityStore.GetDealer(this.Exchange, boParams.AcctId);
                    if (string.IsNullOrEmpty(boParams.CpCode))
                    {
                        boParams.ResetCpCode();
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(this.Exch_Pcode))
                    {
                        boParams.AcctId = this.Exch_Pcode;
                    }
                    boParams.CustFirm = Res.XCP_p;
                }
                boParams.UserId = NorenStores.userData.LoggedInUser;
                boParams.BasketOrderId = UFT_Convertor.GetULongValue(this.BasketOrdId);
                boParams.LineOrderId = UFT_Convertor.GetULongValue(this.LineOrdId);
                boParams.SubLineOwnerUserId = this.SelectedSubLineUser.ToString();
                boParams.ExecutionMode = Res.Exec_Normal;
                boParams.Token = scripData.Token;
                if (this.Exchange == Res.UFT_Any)
                {
                    boParams.Segment = Res.UFT_SEGI;
                }
                else
                {
                    boParams.Segment = scripData.Segment;
                }
                if (!string.IsNullOrEmpty(this.SoftLimitPrice))
                {
                    boParams.SoftPrice = PriceConvertor.ConvertRupeesToPaisa(this.SoftLimitPrice, scripData);
                }
                // In branch-off modify mode, AddToSubLine(true) builds the sub-line entry without
                // queueing it or changing quantities. The store then sends it together with the
                // branch-off parameters. This path returns without calling CloseWindow.
                if (modify)
                {
                    this.EnableCreateSubLineBtn = false;
                    MultiLU_ItemData itemData = this.AddToSubLine(true);
                    NorenStores.bluStore.bluModifyLineOrder(itemData, boParams, branchOffParams);
                    return;
                }
                this.EnableCreateSubLineBtn = false;
                BluOrdBroker.BluCreateSubLine(new OnResponse(NorenStores.NorenBlu_Handler.FHandle_Blu_Subline_Action_Rejected), boParams);
            }
            this.CloseWindow();
        }

        /// <summary>
        /// Returns null when the line is not a branch-off line, false when the action must stop,
        /// and true after the quantity is settled. On true, qty holds the new remaining quantity
        /// for the branch-off line. update is set when an existing sub-line is being resized.
        /// modify set means the caller applies the branch-off change itself.
        /// </summary>
        private bool? checkService(ref long qty, bool update, bool modify)
        {
            if (this.CurrentLineItem == null || !this.CurrentLineItem.IsBranchOffLine)
            {
                return default(bool?);
            }
            long totalQty = 0L;
            long availableQty;
            // If setValue found no branch-off line, it is searched for here: the first entry in
            // NotMultiLU_Line whose key starts with the line's BasketOrdId plus Res.Pipe plus
            // LineOrdId, is not exactly that key, and is marked as the original branch under-line.
            if (this.branchOffItem == null)
            {
                string key = this.CurrentLineItem.BasketOrdId + Res.Pipe + this.CurrentLineItem.LineOrdId;
                foreach (KeyValuePair<string, LineBookItem> entry in NorenStores.bluStore.NotMultiLU_Line)
                {
                    if (!entry.Key.Equals(key) && entry.Key.StartsWith(key) && entry.Value.IsOrgBranchUndLine)
                    {
                        this.branchOffItem = entry.Value;
                        break;
                    }
                }
            }
            if (this.branchOffItem == null)
            {
                UFT_Helper.ShowMessageBox(this.bcslw, Res.UFT_Exceptions, Res.BcslNoOrdPlcBrnOffUA, IconType.Warning);
                return new bool?(false);
            }
            // Resizing a sub-line to at most its current quantity needs no branch-off change, so
            // true is returned at once and qty stays unchanged.
            if (update && GeneralConvertor.GetLongValue(this.Qty) <= this.CurrentUnderLineItem.Qtytofill)
            {
                return new bool?(true);
            }
            // If the branch-off algo is not running, the user must agree to proceed. Agreeing
            // calls suspendOrResumeAlgoOrder with 1 on the branch-off line. Any other answer
            // returns false.
            if (this.branchOffItem.AlgoExeState != Res.UFT_RunningStatus)
            {
                if (UFT_Helper.ShowMessageBox(null, Res.UFT_algo, Res.UFT_AlgoStopUA, MsgBoxButtons.Yes_No, IconType.Question, true, string.Empty) != 1)
                {
                    return new bool?(false);
                }
                NorenStores.bluStore.suspendOrResumeAlgoOrder(this.branchOffItem, 1);
            }
            // The requested quantity is the sum of all queued entries in multi-line mode, or the
            // form quantity otherwise.
            if (this.CheckMultiline)
            {
                foreach (MultiLU_ItemData multiLU_ItemData in this.BasketSubLineList)
                {
                    totalQty += multiLU_ItemData.QtyToFill;
                }
            }
            else
            {
                totalQty = UFT_Convertor.GetLongValue(this.Qty);
            }
            // When resizing, the sub-line's current quantity is added back to the limit. For
            // example, 100 unplaced plus a sub-line of 40 allows up to 140, while a new sub-line
            // is limited to the 100 unplaced.
            availableQty = ((update) ? (this.branchOffItem.UnPlacedQty + this.CurrentUnderLineItem.Qtytofill) : this.branchOffItem.UnPlacedQty);
            if (availableQty < totalQty)
            {
                UFT_Helper.ShowMessageBox(this.bcslw, Res.UFT_Exceptions, Res.BcslOrdLessThanBal + availableQty.ToString(), IconType.Warning);
                return new bool?(false);
            }
            // The branch-off line keeps its fill quantity minus what moves out. For example, with
            // 500 to fill, resizing a sub-line from 40 to 60 gives 500 − (60 − 40) = 480, and
            // creating 60 new gives 500 − 60 = 440.
            if (update)
            {
                totalQty = this.branchOffItem.Qtytofill - (totalQty - this.CurrentUnderLineItem.Qtytofill);
            }
            else
            {
                totalQty = this.branchOffItem.Qtytofill - totalQty;
            }
            qty = totalQty;
            // Without modify, the branch-off line order is changed here. With modify, the caller
            // receives the value through qty and applies it itself.
            if (!modify)
            {
                NorenStores.bluStore.ModifyBranchOfflineLineOrder(totalQty, this.branchOffItem, false, false);
            }
            return new bool?(true);
        }

        /// <summary>
        /// Opens an existing sub-line for modification or manual fill. CurrentUnderLineItem is the
        /// sub-line and CurrentLineItem is its parent line from the store. The parent must be
        /// found, because its price type and quantities are read without a null check.
        /// </summary>
        public void modifyLineItem(LineBookItem toSet, bool isBuy, bool isManualFill)
        {
            if (toSet == null)
            {
                return;
            }
            this.CurrentUnderLineItem = toSet;
            this.CurrentLineItem = NorenStores.bluStore.GetBluBkLine(toSet.BasketOrdId, toSet.LineOrdId, string.Empty);
            this.UpdateLocalView(toSet.ScripInfo);
            // As in setValue, the empty assignment forces the Exchange setter to rebuild the order
            // types and dealers even when the exchange is unchanged.
            this.Exchange = string.Empty;
            this.Exchange = toSet.ExchSeg;
            this.TradingSymbol = toSet.TradSym;
            this.UserId = toSet.UserId;
            this.BasketInitUserId = toSet.BktInitiatorUserId;
            if (toSet.PriceType == Res.PT_Market || this.CurrentLineItem?.PriceType == Res.PT_Market)
            {
                this.OrderTypes.Add(Res.PT_Market);
            }
            this.SelectedOrderType = toSet.PriceType;
            this.AccountId = toSet.AccId;
            this.TransType = toSet.TransType;
            this.Qty = toSet.Qtytofill.ToString();
            this.SelectedSubLineUser = toSet.SubLineOwnUserId;
            // The market flag and the order-type trimming follow the parent line's price type, not
            // the sub-line's. Limit and SL parents keep the full list.
            if (this.CurrentLineItem.PriceType == Res.PT_Limit || this.CurrentLineItem.PriceType == Res.PT_SL)
            {
                this.IsMktOrder = false;
            }
            else
            {
                this.IsMktOrder = true;
                if (this.CurrentLineItem.PriceType != Res.PT_Market)
                {
                    if (this.OrderTypes.Contains(Res.PT_Limit))
                    {
                        this.OrderTypes.Remove(Res.PT_Limit);
                    }
                    if (this.OrderTypes.Contains(Res.PT_Market))
                    {
                        this.OrderTypes.Remove(Res.PT_Market);
                    }
                }
                else
                {
                    if (this.OrderTypes.Contains(Res.PT_SL))
                    {
                        this.OrderTypes.Remove(Res.PT_SL);
                    }
                    if (this.OrderTypes.Contains(Res.PT_BestLmt))
                    {
                        this.OrderTypes.Remove(Res.PT_BestLmt);
                    }
                }
            }
            // The owner user cannot be changed while a sub-line is being modified.
            this.IsUserEnabled = false;
            // On the Any exchange, the token comes from the parent line's scrip, so the later
            // SetScrip calls have a token to use.
            if (this.CurrentLineItem.ExchSeg == Res.UFT_Any)
            {
                this.Token = this.CurrentLineItem.ScripInfo.Token;
                this.TradingSymbol = toSet.TradSym;
            }
            if (isManualFill)
            {
                this.IsManualFill = true;
            }
            else
            {
                this.IsManualFill = false;
            }
            this.bcslw.txtOrderQty.IsEnabled = true;
            // A manually filled sub-line is shown at its fill average price, with market entry
            // turned off and the multi-line switch hidden. The order type is chosen by comparing
            // the scrip's OptionType with Res.PT_Limit.
            if (toSet.IsManualFill)
            {
                this.IsManualFilledUnderLine = true;
                if (toSet.ScripInfo?.ScripInfo?.OptionType == Res.PT_Limit)
                {
                    this.SelectedOrderType = Res.PT_Limit;
                }
                else
                {
                    this.SelectedOrderType = Res.PT_SL;
                }
                this.IsMktOrder = false;
                this.Price = toSet.FillAvgPrice.ToString();
                this.bcslw.brdrMltilineSwtch.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.IsManualFilledUnderLine = false;
                this.Price = toSet.PriceTofill.ToString();
                this.bcslw.brdrMltilineSwtch.Visibility = Visibility.Visible;
            }
            // This runs after IsManualFill and IsManualFilledUnderLine are set, because
            // OrderType_DataChanged reads both to choose the button text and title.
            this.OrderType_DataChanged(isBuy ? UFTConstants.ScreenAction.ModifyBuy : UFTConstants.ScreenAction.ModifySell);
            if (toSet.CustFirm == Res.XCP_c)
            {
                this.IsCli = true;
                this.bcslw.accSearch.SetAccount(toSet.AccId, false, string.Empty);
            }
            else
            {
                this.IsPro = true;
                this.Exch_Pcode = toSet.AccId;
            }
            this.SoftLimitPrice = toSet?.SoftLimitPrice;
            this.BasketOrdId = toSet.BasketOrdId;
            this.ExecType = toSet.ExecType;
            this.UnAllocatedQty = this.CurrentLineItem.UnAllocatedQty;
            this.branchOffItem = null;
            // The sub-line's own quantity is added back to the parent's unallocated quantity. For
            // example, 40 on the sub-line plus 60 unallocated allows up to 100. For a branch-off
            // sub-line, the branch-off line's unplaced quantity replaces the unallocated part.
            this.AvailableQty = toSet.Qtytofill + this.CurrentLineItem.UnAllocatedQty;
            if (toSet.IsBranchOffInd)
            {
                this.branchOffItem = this.CurrentLineItem.GetBranchOffInd();
                if (this.branchOffItem != null)
                {
                    this.AvailableQty = toSet.Qtytofill + this.branchOffItem.UnPlacedQty;
                }
            }
            // The label subtracts the quantity currently in the text box, not Qty, from
            // AvailableQty.
            this.QtyLabel = NorenStores.settingsStore.scripUnitText(this.CurrentScrip?.UnitText) + (this.AvailableQty - UFT_Convertor.GetLongValue(this.bcslw.txtOrderQty.Text)).ToString();
            // The service is UA when the sub-line carries algo execution info, and Native
            // otherwise.
            this.selectedServie = ((toSet.algoExeInfo == null) ? Res.UFT_Native : Res.UFT_UA);
            this.bcslw.txtOrderQty.Focus();
        }

        /// <summary>
        /// Copies the parent line's soft limit price into the price, or its fill price when there
        /// is no soft limit. CurrentLineItem must be set.
        /// </summary>
        public void MergeExistingPrice()
        {
            if (!string.IsNullOrEmpty(this.CurrentLineItem.SoftLimitPrice))
            {
                this.Price = this.CurrentLineItem.SoftLimitPrice.ToString();
                return;
            }
            this.Price = this.CurrentLineItem.PriceTofill.ToString();
        }

        /// <summary>
        /// Returns the form to Add mode, buy side, price Res.DefaultZero and quantity
        /// Res.DefaultOne. It unbinds the scrip from the numeric boxes, sets Native service and
        /// clears the soft limit. OrderType_DataChanged runs before the scrip is unbound, so the
        /// search is set up from the current Exchange and Token.
        /// </summary>
        public void ResetOrderEntry()
        {
            this.OrderAction(UFTConstants.EntryAction.Add);
            this.OrderType_DataChanged(UFTConstants.ScreenAction.Buy);
            this.Price = Res.DefaultZero;
            this.Qty = Res.DefaultOne;
            this.bcslw.txtOrderQty.IsEnabled = true;
            this.bcslw.txt_Price.IsEnabled = true;
            this.UpdateLocalView(null);
            this.selectedServie = Res.UFT_Native;
            this.SoftLimitPrice = string.Empty;
        }

        /// <summary>
        /// Lighter reset used by ClearSubLine. Unlike ResetOrderEntry, it keeps the side, scrip and
        /// price, and empties the queue only when clear is true.
        /// </summary>
        public void ResetorderEntryNew(bool clear)
        {
            if (clear)
            {
                this.BasketSubLineList.Clear();
            }
            this.OrderAction(UFTConstants.EntryAction.Add);
            this.bcslw.txtOrderQty.IsEnabled = true;
            this.bcslw.txt_Price.IsEnabled = true;
            // The first offered order type is reselected. An empty list leaves the selection
            // unchanged.
            if (this.OrderTypes.Count > 0)
            {
                this.SelectedOrderType = this.OrderTypes[0];
            }
            this.Qty = Res.DefaultOne;
            // Find returns null when the store offers no Buy entry, and TransType is then set to
            // null.
            this.TransType = this.TransTypes.Find((string t) => t == Res.UFT_Buy);
            this.SoftLimitPrice = string.Empty;
            this.selectedServie = Res.UFT_Native;
            // When the store's user list is empty, the logged-in user is added to that shared list
            // and selected as owner.
            if (this.EnabledUser.Count == 0)
            {
                this.EnabledUser.Add(NorenStores.userData.LoggedInUser);
                this.SelectedSubLineUser = NorenStores.userData.LoggedInUser;
            }
            this.IsManualFilledUnderLine = false;
        }

        /// <summary>
        /// Builds a sub-line entry from the form. With modify true, the entry is returned without
        /// touching the queue or quantities. Otherwise, in Add mode the entry is queued, and in
        /// Modify mode the edited entry already in the queue is updated. Returns null when a check
        /// fails, and also when IsValid fails and no entry was built.
        /// </summary>
        public MultiLU_ItemData AddToSubLine(bool modify)
        {
            MultiLU_ItemData itemData = null;
            long qtInPreLu;
            ScripData scripData;
            long remainingQty;
            string scripToken = string.Empty;
            string scripSegment = string.Empty;
            qtInPreLu = 0L;
            scripData = null;
            if (this.IsValid())
            {
                // In Add mode, the queued quantities plus the new one must not exceed the
                // branch-off line's unplaced quantity, or the line's unallocated quantity
                // otherwise. For example, with 30 and 20 already queued, adding 60 gives 110,
                // which is refused when the line has 100 unallocated.
                if (this.action == UFTConstants.EntryAction.Add)
                {
                    foreach (MultiLU_ItemData item in this.BasketSubLineList)
                    {
                        qtInPreLu += item.QtyToFill;
                    }
                    if (this.CurrentLineItem.IsBranchOffLine)
                    {
                        if (qtInPreLu + UFT_Convertor.GetLongValue(this.Qty) > this.CurrentLineItem.UnPlacedQty)
                        {
                            UFT_Helper.ShowMessageBox(this.bcslw, Res.BcslSubLineTitle, Res.BcslMoreThanUnPlaced + this.CurrentLineItem.UnPlacedQty.ToString(), IconType.Warning);
                            return null;
                        }
                    }
                    else if (qtInPreLu + UFT_Convertor.GetLongValue(this.Qty) > this.CurrentLineItem.UnAllocatedQty)
                    {
                        UFT_Helper.ShowMessageBox(this.bcslw, Res.BcslSubLineTitle, Res.BcslMoreThanUnAlloc + this.CurrentLineItem.UnAllocatedQty.ToString(), IconType.Warning);
                        return null;
                    }
                }
                scripToken = this.bcslw.scrip_search.Token; scripSegment = this.bcslw.scrip_search.GetSelectedItem()?.ScripInfo?.Segment;
                scripData = this.bcslw.scrip_search.GetSelectedItem().ScripInfo;
                // Modify mode writes into the queued object selected for editing, so the grid row
                // changes in place and no new row is added.
                if (this.action == UFTConstants.EntryAction.Modify)
                {
                    itemData = this.ModifyItem;
                    if (this.ModifyItem == null)
                    {
                        UFT_Helper.ShowMessageBox(this.bcslw, Res.BcslModifyTitle, Res.BcslSelectModify, IconType.Warning);
                        return null;
                    }
                }
                else
                {
                    itemData = new MultiLU_ItemData();
                }
                itemData.BluType = ApiConstants.BluType.SubLine;
                itemData.Exchange = this.Exchange;
                // On the Any exchange, the symbol stored is the scrip's unique key, not the
                // trading symbol shown.
                itemData.TrdSym = ((this.Exchange == Res.UFT_Any) ? scripData?.UniqueKey : this.TradingSymbol);
                itemData.AccountId = this.AccountId;
                itemData.CustFirm = ((this.IsCli) ? Res.XCP_c : Res.XCP_p);
                itemData.TransType = this.TransType;
                itemData.PriceType = this.SelectedOrderType.ToString();
                itemData.QtyToFill = UFT_Convertor.GetLongValue(this.Qty);
                itemData.PriceToFill = UFT_Convertor.GetDoubleValue(this.Price);
                itemData.BasketInitiatorId = this.BasketInitUserId;
                itemData.UserId = this.UserId;
                itemData.SubLineOwnerId = this.SelectedSubLineUser.ToString();
                itemData.BasketOrdId = this.BasketOrdId;
                itemData.LineOrdId = this.LineOrdId;
                itemData.ExecType = this.ExecType;
                itemData.Token = scripToken;
                // The entered quantity is added to whatever AllocatedQty the item already holds.
                itemData.AllocatedQty = itemData.AllocatedQty + UFT_Convertor.GetLongValue(this.Qty);
                itemData.BasketOwnerId = this.CurrentLineItem.BktOwnUserId;
                itemData.LineOwnerId = this.CurrentLineItem.LineOwnUserId;
                itemData.ScripInfo = this.bcslw.scrip_search.GetSelectedItem().ScripInfo;
                itemData.SoftPrice = this.SoftLimitPrice;
                // The modify flag returns here, before the unallocated quantity, algo data or
                // queue are changed.
                if (modify)
                {
                    return itemData;
                }
                // The line's unallocated quantity shown in the window drops by the entered
                // quantity.
                this.UnAllocatedQty -= UFT_Convertor.GetLongValue(this.Qty);
                // With UA service, the store fills in the entry's algo data for the current Add or
                // Modify action. With Native service, any algo data is cleared.
                if (this.selectedServie == Res.UFT_UA)
                {
                    NorenStores.bluStore.DoModifySubLineEntry(itemData, this.action);
                }
                else
                {
                    itemData.algoExe = null;
                    itemData.strAlgoName = string.Empty;
                }
                // In Modify mode, qtInPreLu is still zero here because the Add check was skipped.
                // The sum over the queue, which includes the edited entry, is compared with the
                // line's unallocated quantity. The editor then returns to Add mode.
                if (this.action == UFTConstants.EntryAction.Modify)
                {
                    foreach (MultiLU_ItemData item in this.BasketSubLineList)
                    {
                        qtInPreLu += item.QtyToFill;
                    }
                    if (qtInPreLu > this.CurrentLineItem.UnAllocatedQty)
                    {
                        UFT_Helper.ShowMessageBox(this.bcslw, Res.BcslQtyCheckTitle, Res.BcslMoreThanUnAlloc_Its + this.CurrentLineItem.UnAllocatedQty.ToString(), IconType.Warning);
                        return null;
                    }
                    this.OrderAction(UFTConstants.EntryAction.Add);
                }
                else
                {
                    this.BasketSubLineList.Add(itemData);
                }
                // The label shows the unallocated quantity minus queued and entered quantities.
                // For example, 100 unallocated, 50 queued and 20 entered show 30. The label is
                // left alone when nothing was queued before, or when the queue exactly matches the
                // unallocated quantity.
                if (qtInPreLu > 0L && this.CurrentLineItem.UnAllocatedQty != qtInPreLu)
                {
                    string qtyTypeInGroup = NorenStores.settingsStore.scripUnitText(this.CurrentScrip?.UnitText);
                    remainingQty = this.CurrentLineItem.UnAllocatedQty - (qtInPreLu + UFT_Convertor.GetLongValue(this.Qty));
                    this.QtyLabel = qtyTypeInGroup + remainingQty.ToString();
                }
            }
            return itemData;
        }

        /// <summary>
        /// Runs the form checks in a fixed order. The first failure focuses or corrects the field
        /// where the code does so, shows a warning and returns false. The checks cover the quantity
        /// against AvailableQty, exchange, scrip, owner, quantity rules, SL price, order type,
        /// account, price against the parent line's limits, soft limit rules, and finally the price
        /// box.
        /// </summary>
        public bool IsValid()
        {
            bool flag = false;
            // The check reads the quantity text box, not Qty. For example, "120" with AvailableQty
            // 100 is refused, and the message includes 100.
            if (UFT_Convertor.GetLongValue(this.bcslw.txtOrderQty.Text) > this.AvailableQty)
            {
                UFT_Helper.ShowMessageBox(this.bcslw, Res.BcslQtySelectInfo, Res.BcslQtyExceedAvl + this.AvailableQty.ToString(), IconType.Warning);
                return false;
            }
            if (string.IsNullOrEmpty(this.Exchange))
            {
                this.bcslw.cb_Exchange.Focus();
                UFT_Helper.ShowMessageBox(this.bcslw, Res.BcslQtySelectInfo, Res.UFT_SelectExcgMsg, IconType.Warning);
                return false;
            }
            if (!this.bcslw.scrip_search.Validate(this.bcslw, Res.UFT_CP_Quantity))
            {
                return false;
            }
            if (string.IsNullOrEmpty(this.SelectedSubLineUser))
            {
                UFT_Helper.ShowMessageBox(this.bcslw, Res.BcslQtySelectInfo, Res.UFT_BcslSlctUsr_Its, IconType.Warning);
                return false;
            }
            // Quantity and price rules are checked against the parent line's scrip, so
            // CurrentLineItem must be set.
            if (!DataValidator.ValidateQty(this.Qty.ToString(), this.CurrentLineItem.ScripInfo.ScripInfo, this.bcslw.txtOrderQty, this.bcslw, Res.BcslOrederQty))
            {
                return false;
            }
            // SL orders need a valid price. A manually filled under-line uses only the plain
            // IsValidPrice test, with its own message.
            if (this.SelectedOrderType == Res.PT_SL)
            {
                if (this.IsManualFilledUnderLine)
                {
                    if (!DataValidator.IsValidPrice(this.Price, this.CurrentLineItem.ScripInfo.ScripInfo))
                    {
                        this.bcslw.txt_Price.Focus();
                        UFT_Helper.ShowMessageBox(this.bcslw, Res.UFT_Exceptions, Res.BcslEntrvldPric, IconType.Warning);
                        return false;
                    }
                }
                else if (!DataValidator.ValidatePrice(this.Price, this.CurrentLineItem.ScripInfo.ScripInfo, this.bcslw.txt_Price, this.bcslw, Res.UFT_LabelPrice))
                {
                    return false;
                }
            }
            if (string.IsNullOrEmpty(this.SelectedSubLineUser))
            {
                this.bcslw.cmbBoxEnabledUser.Focus();
                UFT_Helper.ShowMessageBox(this.bcslw, Res.BcslQtySelectInfo, Res.BcslSlctUser, IconType.Warning);
                return false;
            }
            if (string.IsNullOrEmpty(this.SelectedOrderType))
            {
                UFT_Helper.ShowMessageBox(this.bcslw, Res.BcslQtySelectInfo, Res.BcslSlctOrderType, IconType.Warning);
                return false;
            }
            // Client orders need a valid account selection, and pro orders need a dealer code.
            if (this.IsCli && !this.bcslw.accSearch.ValidateSelection(this.bcslw))
            {
                return false;
            }
            if (this.IsPro && string.IsNullOrEmpty(this.Exch_Pcode))
            {
                UFT_Helper.ShowMessageBox(this.bcslw, Res.UFT_Exceptions, Res.BcslExchPCode, IconType.Warning);
                return false;
            }
            // A parent soft limit caps the price. A buy may not exceed it and a sell may not go
            // below it. On a breach, the price box is reset to the limit. For example, a buy at
            // 260 against a limit of 250 is refused and the box shows 250.
            if (!string.IsNullOrEmpty(this.CurrentLineItem.SoftLimitPrice))
            {
                if (this.TransType == Res.UFT_Buy && UFT_Convertor.GetDoubleValue(this.Price) > UFT_Convertor.GetDoubleValue(this.CurrentLineItem.SoftLimitPrice))
                {
                    this.bcslw.txt_Price.Text = this.CurrentLineItem.SoftLimitPrice.ToString();
                    this.bcslw.txt_Price.Focus();
                    UFT_Helper.ShowMessageBox(this.bcslw, Res.BcslQtySelectInfo, Res.BcslPriceCheckSL2High + this.CurrentLineItem.SoftLimitPrice, IconType.Warning);
                    return false;
                }
                if (this.TransType == Res.UFT_Sell && UFT_Convertor.GetDoubleValue(this.Price) < UFT_Convertor.GetDoubleValue(this.CurrentLineItem.SoftLimitPrice))
                {
                    this.bcslw.txt_Price.Text = this.CurrentLineItem.SoftLimitPrice.ToString();
                    this.bcslw.txt_Price.Focus();
                    UFT_Helper.ShowMessageBox(this.bcslw, Res.BcslQtySelectInfo, Res.BcslPriceCheckSL2Low + this.CurrentLineItem.SoftLimitPrice, IconType.Warning);
                    return false;
                }
            }
            else if ((this.CurrentLineItem.PriceType != Res.PT_BestLmt && this.CurrentLineItem.PriceType != Res.PT_BestMkt && this.CurrentLineItem.PriceType != Res.PT_Market) || this.CurrentLineItem.PriceTofill != 0.0)
            {
                if (this.TransType == Res.UFT_Buy && UFT_Convertor.GetDoubleValue(this.Price) > this.CurrentLineItem.PriceTofill)
                {
                    this.bcslw.txt_Price.Text = this.CurrentLineItem.PriceTofill.ToString();
                    this.bcslw.txt_Price.Focus();
                    UFT_Helper.ShowMessageBox(this.bcslw, Res.BcslQtySelectInfo, Res.BcslPriceCheckSL2High + this.CurrentLineItem.PriceTofill.ToString(), IconType.Warning);
                    return false;
                }
                if (this.TransType == Res.UFT_Sell && UFT_Convertor.GetDoubleValue(this.Price) < this.CurrentLineItem.PriceTofill)
                {
                    this.bcslw.txt_Price.Text = this.CurrentLineItem.PriceTofill.ToString();
                    this.bcslw.txt_Price.Focus();
                    UFT_Helper.ShowMessageBox(this.bcslw, Res.BcslQtySelectInfo, Res.BcslPriceCheckSL2Low + this.CurrentLineItem.PriceTofill.ToString(), IconType.Warning);
                    return false;
                }
            }
            // The parent's BluSoftPrice bounds both the price and this window's own soft limit. A
            // buy may not be above it and a sell may not be below it.
            if (!string.IsNullOrEmpty(this.CurrentLineItem.BluSoftPrice))
            {
                if (this.TransType == Res.UFT_Buy && UFT_Convertor.GetDoubleValue(this.Price) > UFT_Convertor.GetDoubleValue(this.CurrentLineItem.BluSoftPrice))
                {
                    this.bcslw.txt_Price.Text = this.CurrentLineItem.BluSoftPrice.ToString();
                    this.bcslw.txt_Price.Focus();
                    UFT_Helper.ShowMessageBox(this.bcslw, Res.BcslQtySelectInfo, Res.BcslPriceCheckSL2High + this.CurrentLineItem.BluSoftPrice, IconType.Warning);
                    return false;
                }
                if (this.TransType == Res.UFT_Sell && UFT_Convertor.GetDoubleValue(this.Price) < UFT_Convertor.GetDoubleValue(this.CurrentLineItem.BluSoftPrice))
                {
                    this.bcslw.txt_Price.Text = this.CurrentLineItem.BluSoftPrice.ToString();
                    this.bcslw.txt_Price.Focus();
                    UFT_Helper.ShowMessageBox(this.bcslw, Res.BcslQtySelectInfo, Res.BcslPriceCheckSL2Low + this.CurrentLineItem.BluSoftPrice, IconType.Warning);
                    return false;
                }
                if (!string.IsNullOrEmpty(this.SoftLimitPrice))
                {
                    if (this.TransType == Res.UFT_Buy && UFT_Convertor.GetDoubleValue(this.SoftLimitPrice) > UFT_Convertor.GetDoubleValue(this.CurrentLineItem.BluSoftPrice))
                    {
                        this.bcslw.txtSoftPrice.Text = this.CurrentLineItem.BluSoftPrice.ToString();
                        this.bcslw.txtSoftPrice.Focus();
                        UFT_Helper.ShowMessageBox(this.bcslw, Res.BcslQtySelectInfo, Res.BcslSLHigh_cln + this.CurrentLineItem.BluSoftPrice, IconType.Warning);
                        return false;
                    }
                    if (this.TransType == Res.UFT_Sell && UFT_Convertor.GetDoubleValue(this.SoftLimitPrice) < UFT_Convertor.GetDoubleValue(this.CurrentLineItem.BluSoftPrice))
                    {
                        this.bcslw.txtSoftPrice.Text = this.CurrentLineItem.BluSoftPrice.ToString();
                        this.bcslw.txtSoftPrice.Focus();
                        UFT_Helper.ShowMessageBox(this.bcslw, Res.BcslQtySelectInfo, Res.BcslSlLw + this.CurrentLineItem.BluSoftPrice, IconType.Warning);
                        return false;
                    }
                }
            }
            // A soft limit is checked as a price for SL orders, and for Limit or Market orders
            // when it is not Res.DefaultZero. The soft price box text is then checked again
            // against the parent's scrip item without an owner window.
            if (!string.IsNullOrEmpty(this.SoftLimitPrice))
            {
                if (this.SelectedOrderType == Res.PT_SL || (this.SelectedOrderType == Res.PT_Limit && this.SoftLimitPrice != Res.DefaultZero) || (this.SelectedOrderType == Res.PT_Market && this.SoftLimitPrice != Res.DefaultZero))
                {
                    if (!DataValidator.ValidatePrice(this.SoftLimitPrice, this.CurrentLineItem.ScripInfo.ScripInfo, this.bcslw.txtSoftPrice, this.bcslw, Res.BcslSlLabelTxt))
                    {
                        return false;
                    }
                }
                if (!DataValidator.ValidatePrice(this.bcslw.txtSoftPrice.Text, this.CurrentLineItem.ScripInfo, this.bcslw.txtSoftPrice, null, Res.BcslSlLabelTxt))
                {
                    return false;
                }
            }
            // When both a soft limit and a non-zero price (or a Limit order) are given, a buy's
            // soft limit may not exceed the price and a sell's may not fall below it. For example,
            // a buy at 100 with soft 105 is refused.
            if ((!string.IsNullOrEmpty(this.SoftLimitPrice) && UFT_Convertor.GetDoubleValue(this.Price) != 0.0) || (!string.IsNullOrEmpty(this.SoftLimitPrice) && this.SelectedOrderType == Res.PT_Limit))
            {
                if (this.TransType == Res.UFT_Buy && UFT_Convertor.GetDoubleValue(this.SoftLimitPrice) > UFT_Convertor.GetDoubleValue(this.Price))
                {
                    string text = Res.BcslPrcNot11 + this.bcslw.txtSoftPrice.Text + Res.BcslPrc_LSLP1 + this.Price;
                    this.bcslw.txtSoftPrice.Focus();
                    UFT_Helper.ShowMessageBox(this.bcslw, Res.UFT_Exceptions, text, IconType.Warning);
                    return false;
                }
                if (this.TransType == Res.UFT_Sell && UFT_Convertor.GetDoubleValue(this.SoftLimitPrice) < UFT_Convertor.GetDoubleValue(this.Price))
                {
                    string text2 = Res.BcslPrcNot11 + this.bcslw.txtSoftPrice.Text + Res.BcslPrc_LSLM1 + this.Price;
                    this.bcslw.txtSoftPrice.Focus();
                    UFT_Helper.ShowMessageBox(this.bcslw, Res.UFT_Exceptions, text2, IconType.Warning);
                    return false;
                }
            }
            // flag is set for every order type except BestLmt, Limit and BestMkt. Together with
            // the explicit Limit test below, only BestLmt and BestMkt skip the final check of the
            // price box text.
            if (this.SelectedOrderType != Res.PT_BestLmt && this.SelectedOrderType != Res.PT_Limit && this.SelectedOrderType != Res.PT_BestMkt)
            {
                flag = true;
            }
            if (flag || this.SelectedOrderType == Res.PT_Limit)
            {
                if (!DataValidator.ValidatePrice(this.bcslw.txt_Price.Text, this.CurrentLineItem.ScripInfo, this.bcslw.txt_Price, null, Res.UFT_LabelPrice))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Removes the selected grid rows from the queue. It does nothing when the selection is
        /// null or empty.
        /// </summary>
        public void DelAction()
        {
            if (this.SelectedItems == null)
            {
                return;
            }
            if (this.SelectedItems.Count == 0)
            {
                return;
            }
            // The selection is copied first, so the loop is unaffected if SelectedItems changes as
            // rows leave the bound list.
            List<MultiLU_ItemData> toRemove = new List<MultiLU_ItemData>();
            toRemove.AddRange(this.SelectedItems);
            foreach (MultiLU_ItemData luItemTodel in toRemove)
            {
                // A row is removed at once unless it is the one being edited in Modify mode. That
                // row needs the user to answer Yes (1).
                if (this.action != UFTConstants.EntryAction.Modify || this.ModifyItem != luItemTodel || UFT_Helper.ShowMessageBox(this.bcslw, Res.BcslOrderEntry, Res.UFT_BcslCnfmSubLnDel, MsgBoxButtons.Yes_No, IconType.Question, true, string.Empty) == 1)
                {
                    this.BasketSubLineList.Remove(luItemTodel);
                }
            }
            // The remembered grid row is reselected and focus moves back to the tree control.
            this.bcslw.dg_clients_addresses.SelectedItem = this.curSelectedLineItem;
            this.bcslw.tv_clients.Focus();
        }

        /// <summary>
        /// Loads the selected queued row into the form and switches the editor to Modify.
        /// </summary>
        public void ModifyItemAction()
        {
            if (this.SelectedLineItem == null)
            {
                return;
            }
            this.OrderAction(UFTConstants.EntryAction.Modify);
            // The exchange is set first, because its setter rebuilds the order-type list before
            // the row's price type is selected.
            this.Exchange = this.SelectedLineItem.Exchange;
            this.SelectedOrderType = this.SelectedLineItem.PriceType;
            this.TransType = this.SelectedLineItem.TransType;
            this.Qty = this.SelectedLineItem.QtyToFill.ToString();
            this.Price = this.SelectedLineItem.PriceToFill.ToString();
            this.SoftLimitPrice = this.SelectedLineItem.SoftPrice;
            // Rows with algo data switch the form to UA service, and others switch it to Native.
            if (this.SelectedLineItem.algoExe != null)
            {
                this.selectedServie = Res.UFT_UA;
                return;
            }
            this.selectedServie = Res.UFT_Native;
        }

        /// <summary>
        /// Records the editor state. Add clears the edited row, enables the create button and
        /// restores the add texts. Modify takes the selected row as the edited one, disables create
        /// and shows the delete and modify texts.
        /// </summary>
        public void OrderAction(UFTConstants.EntryAction _action)
        {
            this.action = _action;
            switch (_action)
            {
                case UFTConstants.EntryAction.Add:
                    this.ModifyItem = null;
                    this.EnableCreateSubLineBtn = true;
                    this.DefBtnText = Res.UFT_CreateSubLineAdd;
                    this.WindowTitle = Res.UFT_BUY_Btn;
                    return;
                case UFTConstants.EntryAction.Modify:
                    this.ModifyItem = this.SelectedLineItem;
                    this.EnableCreateSubLineBtn = false;
                    this.DefBtnText = Res.UFT_Del;
                    this.WindowTitle = Res.UFT_Modify;
                    return;
                default:
                    return;
            }
        }

        /// <summary>
        /// If the setting closes the window after an order, the price text is cleared and the
        /// window is closed. Otherwise the window stays open: blocked PROs are refilled and focus
        /// is returned to the entry box after a 150 ms delay on the STA thread.
        /// </summary>
        public void CloseWindow()
        {
            if (UFT_Helper.IsCloseOnOrderPlace())
            {
                this.bcslw.txt_Price.Text = string.Empty;
                this.bcslw.Close();
                return;
            }
            NorenStores.entityStore.FillBlockedPROs();
            UFT_Helper.RunOnStaThreadWhenReady(150, new Action(this.FocusQtyText));
        }

        /// <summary>
        /// The five handlers below only forward the bound commands to the public methods. They add
        /// no checks of their own.
        /// </summary>
        private void OnCreateSubLine()
        {
            this.CreateSubLine();
        }

        private void OnAddToSubLine()
        {
            this.AddToSubLine(false);
        }

        private void OnClearSubLine()
        {
            this.ClearSubLine();
        }

        private void OnDelete()
        {
            this.DelAction();
        }

        private void OnModifySelectedItem()
        {
            this.ModifyItemAction();
        }

        /// <summary>
        /// Invoked through ScripChangedAction when the scrip search reports a change.
        /// </summary>
        private void OnScripChanged()
        {
            this.UpdateCurrentScrip();
        }

        private void MinimizeOE()
        {
            this.bcslw.WindowState = WindowState.Minimized;
        }

        private void CloseOE()
        {
            this.bcslw.Close();
        }

        /// <summary>
        /// When the store's Auto_UnitChange setting is on, focus goes to the price box; otherwise
        /// it goes to the quantity box. In both cases the price text is cleared afterwards.
        /// </summary>
        private void FocusQtyText()
        {
            UTF_EditBox txtBoxToFocus = NorenStores.settingsStore.GetValue(UFTConstants.Auto_UnitChange, true) ? this.bcslw.txt_Price : this.bcslw.txtOrderQty;
            FocusManager.SetFocusedElement(this.bcslw, txtBoxToFocus);
            Keyboard.Focus(txtBoxToFocus);
            this.bcslw.txt_Price.Text = string.Empty;
        }
    }
}
