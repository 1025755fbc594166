/*
 * Backs the cover order entry window. It keeps the scrip, account, side, prices, quantity and the
 * order type, duration and transaction type lists as change-notifying properties, and fills them
 * from a market watch item, a position or an order book entry. It turns the window's inputs into
 * margin, new-order or modify-order requests. The window is attached through SetView, and many
 * methods read and write its controls directly, so it must be attached before they run. Setting
 * Exchange reloads the option lists, which is why the SetupOrder overloads first set it to empty;
 * the default button then goes through PrepareOrder, which validates and calls ModifyOrder or
 * CheckForOrderParameter with bShowDefaultBtn as a busy flag.
 */
#nullable disable
using DevExpress.Mvvm;
using MilaBex;
using SyreVex;
using OmsProtos;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using SyvaDex.UFT_Stores;
using static MilaBex.UFT_Convertor;
using static SyvaDex.UFT_Helper;
using Action = System.Action;

namespace SyvaDex
{
    /// <summary>
    /// Overrides CurrentScrip, IsModifyMode, OrderEntryTitle, SetOrderType and ChangeScrip from
    /// OrderEntryWindowViewModel. Names used but not declared here, such as showNBShift,
    /// ShowNearbyShift and selConcType, come from the base class or the statically imported
    /// helpers.
    /// </summary>
    public sealed class CoverOrderEntryViewModel : OrderEntryWindowViewModel
    {
        #region Class Level
        /// <summary>
        /// The attached window, set by SetView. A few methods check it for null first, but the
        /// SetupOrder overloads, SetScripDataToUC, validation and order sending use it directly, so
        /// SetView must have run before them.
        /// </summary>
        private CoverOrderEntry coverOrderEntry;

        #endregion Class Level

        #region Class Header

        /// <summary>
        /// Read once, from the shared store, when this object is constructed. Margin checks and
        /// IsBrokerageEnabled go through this reference, so they do not see a later reassignment of
        /// NorenStores.orderEntryWindowViewModel. CheckForOrderParameter reads the store field
        /// directly instead.
        /// </summary>
        OrderEntryWindowViewModel OEVM = NorenStores.orderEntryWindowViewModel;
        #endregion Class Header

        #region Class Level Fields
        /// <summary>
        /// Backing field of IsBuy. It is public, and writing it directly skips the change
        /// notification and the transaction type reload that the IsBuy setter performs.
        /// </summary>
        public bool is_buy;
        /// <summary>
        /// Remarks text of the last placed new order. CheckForOrderParameter saves it at its end,
        /// and ClearCOEData puts it back into the remark box when OrdersStore.KeepLastRemarks is
        /// set.
        /// </summary>
        private string lastRemarks;
        private MarketWatchItem currentScrip;
        /// <summary>
        /// The order being modified or copied. ModifyOrder and modify-mode margin read its filled
        /// quantity, original price, stop and trigger prices and transaction type.
        /// </summary>
        private OrderBookItem currentObItem;
        private string accountId;
        private string exchange;
        /// <summary>
        /// Price fields hold display text only. Order and margin requests do not read them; they
        /// read the window's text boxes and convert that text through PriceConvertor.
        /// </summary>
        private string price;
        private string triggerPrice;
        private string stopLossPrice;
        private string trailingSLPrice;
        private bool is_TrailingCheck;
        private string qty;
        private string symbol;
        private string token;
        private string askPrice;
        private string bidPrice;
        private bool allowModify = true;
        private string orderNumber;
        /// <summary>
        /// SetOrderTypes edits this collection in place and also replaces it with a new one, so
        /// bound views rely on both collection and property change notifications.
        /// </summary>
        private ObservableCollection<string> orderTypes;
        private string selectedOrderType;
        private List<string> orderDur;
        private string selectedOrderDur;
        private List<string> transTypes;
        private string selectedTransTypeValue;
        /// <summary>
        /// Market protection percentage as text. A value of 0 leaves requests unchanged, because
        /// protection is applied only when the parsed value is above zero.
        /// </summary>
        private string mktProtPercText = "0";
        private bool isAmtEnabled1 = true;
        private ICommand orderMarginClick;
        private RelayCommand cmdClickAmtToQtyCalc;
        private RelayCommand cmdBrokerageCalculate;
        /// <summary>
        /// The initial brush, button text and the true flags below match the OE_Buy view that the
        /// constructor applies.
        /// </summary>
        private Brush OE_ColorBrush = UFTConstants.BuyColor;
        private string PlaceBtnTextValue = "Buy";
        private bool is_ModifyMode;
        private bool remarkEnabled = true;
        private string orderEntryTitle = "Cover Order";
        private string accountIdName;
        private bool is_COTrial = true;
        private bool is_COTrialEnabled = true;
        private RelayCommand cmdDefaultButton;
        /// <summary>
        /// Besides showing the default button, this flag is PrepareOrder's busy guard: while it is
        /// false, further default-button clicks return at once.
        /// </summary>
        private bool b_ShowDefaultBtn = true;
        private string remarksDataText;

        /// <summary>
        /// The constructor points this at CovereVMCallback, so invoking it reloads whatever scrip
        /// is selected in the window's search box.
        /// </summary>
        public Action PropertyChangedCallback_Event;

        #endregion Class Level Fields

        #region Instantiation
        public CoverOrderEntryViewModel()
        {
            // Runs before any window is attached. Only the property values of the buy view are set
            // here; the null check inside SetActView skips the selector controls.
            SetActView(UFT_OrderEntryAct.OE_Buy);
            // The selected client is copied only when the entity store exists and holds at least
            // one account; otherwise AccountId stays null.
            if ((NorenStores.entityStore != null) && NorenStores.entityStore.GetAccounts().Count > 0)
            {
                AccountId = NorenStores.entityStore.GetSelectedClientId();
            }
            PropertyChangedCallback_Event = CovereVMCallback;

            //COE Order Type
            OrderDur = new List<string>();

            // Exchange is still null here, so SetOrderTypes builds only the list allowed by the
            // user's enabled order types and leaves SelectedOrderType unset. OrderDur starts as an
            // empty list, so ClearCOEData's Count check works before any exchange is chosen.
            SetOrderTypes();

            // Each command wraps a private handler. The default button goes through PrepareOrder,
            // margin through ClickOrderMargin, and the other two open the amount-to-quantity and
            // brokerage calculators.
            cmdDefaultBtn = new RelayCommand(DefaultBtn_Click);
            cmdClickCOEOrderMargin = new RelayCommand(OrderMarginBtn_Click);//Command to calculate order margin
            cmdAmtToQtyCalc = new RelayCommand(ClickAmtToQtyCalc);
            cmdBrokerageCalculator = new RelayCommand(ClickBrokerageCalculator);
        }

        /// <summary>
        /// Builds the order type list in two stages. First it adds Limit, Market and StopLimit when
        /// the user has them enabled, and adds Market only when the NRML product is also enabled.
        /// If that gives at least one type and an exchange is set, the per-exchange list from
        /// GetOrderTypes replaces the whole list and its first item is selected. For example, with
        /// Limit and StopLimit enabled and no exchange, the list is Limit, StopLimit and the
        /// selection is left as it was.
        /// </summary>
        public void SetOrderTypes()
        {
            if (OrderTypes == null)
                OrderTypes = new ObservableCollection<string>();

            // Clearing the existing collection, rather than replacing it, lets bound views update
            // through collection change events. The instance is replaced only at the per-exchange
            // step below.
            OrderTypes.Clear();
            if (NorenStores.userData.EnabledOrdTypes.Contains(UFT_EntryOrderType.Limit.ToString()))
            {
                OrderTypes.Add(UFT_EntryOrderType.Limit.ToString());
            }
            if (NorenStores.userData.EnabledOrdTypes.Contains(UFT_EntryOrderType.Market.ToString()) && NorenStores.userData.EnabledProdTypes.Contains(UFT_OrderProductType_Constants.NRML))
            {
                OrderTypes.Add(UFT_EntryOrderType.Market.ToString());
            }
            if (NorenStores.userData.EnabledOrdTypes.Contains(UFT_EntryOrderType.StopLimit.ToString()))
            {
                OrderTypes.Add(UFT_EntryOrderType.StopLimit.ToString());
            }
            if (OrderTypes.Count > 0 && !string.IsNullOrEmpty(Exchange))
            {
                // The first-stage list only acts as a gate here. The per-exchange list replaces it
                // entirely, so the final contents come from GetOrderTypes, not from the checks
                // above.
                OrderTypes = new(NorenStores.userData.GetOrderTypes(UFTConstants.OrderMode.Regular, Exchange, string.Empty));
                SelectedOrderType = OrderTypes[0];
            }
        }

        /// <summary>
        /// Method to attach the view.
        /// </summary>
        /// <param name="_COE"></param>
        internal void SetView(CoverOrderEntry _COE)
        {
            coverOrderEntry = _COE;
        }

        /// <summary>
        /// Shows the target field (the bracket leg) only when asked; a cover order has none.
        /// </summary>
        internal void SetBracketVisibility(bool visible)
        {
            if (coverOrderEntry != null)
                coverOrderEntry.txtTarget.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Shows the market protection field, which only market orders use.
        /// </summary>
        internal void setMktPercVisibility(bool visible)
        {
            if (coverOrderEntry != null)
                coverOrderEntry.txtMktProtPerc.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Method to load the scrip selected in the search box.
        /// </summary>
        internal void UpdateSelectedScrip()
        {
            if (coverOrderEntry != null)
            {
                // Clearing first makes the later assignment in SetScripDataToUC raise a change
                // even when the same item is selected again. If the search box has no selection,
                // CurrentScrip stays null.
                CurrentScrip = null;
                MarketWatchItem _mwi = coverOrderEntry.scmScrips.GetSelectedItem();
                if (_mwi != null)
                {
                    Exchange = _mwi.Exchange;
                    Symbol = _mwi.Trading_Symbol;
                    SetScripDataToUC(_mwi, true);
                    // Prices are filled only while the price box is enabled. A buy takes the best
                    // ask and a sell the best bid, both scaled by the scrip's precision points
                    // through GetPriceAsDouble.
                    if (coverOrderEntry.txtPrice.IsEnabled)
                    {
                        // For CDS the side comes from the selected transaction type; on other
                        // exchanges it comes from IsBuy, through GetEnteredTransType.
                        bool isBuy = MilaBex.UFT_Convertor.IsBuyTransaction(GetEnteredTransType(), true);
                        AskPrice = UFT_Helper.GetPriceAsDouble(_mwi.AskPrice1, _mwi.ScripInfo.PreciPoints).ToString();
                        BidPrice = UFT_Helper.GetPriceAsDouble(_mwi.BidPrice1, _mwi.ScripInfo.PreciPoints).ToString();
                        Price = isBuy ? AskPrice : BidPrice;
                    }
                }
            }
        }

        /// <summary>
        /// Method to get the transaction type entered in the order entry.
        /// </summary>
        /// <returns></returns>
        public string GetEnteredTransType()
        {
            // CDS returns the selected transaction type text unchanged, which can be any entry of
            // TransTypes. Every other exchange gets a plain BUY or SELL derived from IsBuy.
            if (Exchange == UFT_SegmentType.CDS.ToString())
            {
                return selectedTransType;
            }
            if (!IsBuy)
            {
                return "SELL";
            }
            return "BUY";
        }
        #endregion Instantiation

        #region Properties

        /// <summary>
        /// Every property setter below follows one pattern: compare with the stored value (strings
        /// ordinally), return when nothing changed, otherwise store and raise OnPropertyChanged.
        /// Bindings therefore only hear real changes.
        /// </summary>
        public override MarketWatchItem CurrentScrip
        {
            get => currentScrip;
            set
            {
                if (Equals(currentScrip, value))
                    return;

                currentScrip = value;
                OnPropertyChanged(nameof(CurrentScrip));
            }
        }
        public OrderBookItem CurrentObItem
        {
            get => currentObItem;
            set
            {
                if (Equals(currentObItem, value))
                    return;

                currentObItem = value;
                OnPropertyChanged(nameof(CurrentObItem));
            }
        }
        public string AccountId
        {
            get => accountId;
            set
            {
                if (string.Equals(accountId, value, StringComparison.Ordinal))
                    return;

                accountId = value;
                OnPropertyChanged(nameof(AccountId));
            }
        }
        public string Exchange
        {
            get => exchange;
            set
            {
                if (string.Equals(exchange, value, StringComparison.Ordinal))
                    return;
                // Null is ignored, but an empty string is accepted and triggers the full reload.
                // The SetupOrder overloads and ClearCOEData rely on this to force the lists to
                // reload even when the same exchange is set again.
                if (value == null)
                {
                    return;
                }
                try
                {
                    // The new value is stored and announced before the reloads, so it stays set
                    // even if a later step throws into the empty catch below.
                    exchange = value;
                    OnPropertyChanged(nameof(Exchange));

                    // Order types, durations and transaction types are reloaded for the new
                    // exchange, and the first duration and first transaction type are selected.
                    // SetOrderTypes selects the first order type only when the exchange is not
                    // empty.
                    SetOrderTypes();

                    OrderDur = NorenStores.userData.GetOrderDurations(UFTConstants.OrderMode.Regular, exchange, string.Empty);
                    TransTypes = NorenStores.userData.GetTransTypes(IsBuy, exchange);

                    if (OrderDur.Count > 0)
                    {
                        SelectedOrderDur = OrderDur[0];
                    }

                    if (TransTypes.Count > 0)
                    {
                        selectedTransType = TransTypes[0];
                    }
                    showNBShift = System.Windows.Visibility.Collapsed;

                    // Runs after SetOrderTypes, so the trailing option sees the order type that
                    // was just selected.
                    SetAdvOptionControls(false);

                    // The amount-to-quantity control is enabled only for exchanges that
                    // DataValidator reports as supported.
                    if (DataValidator.IsSupportedExchange(exchange))
                    {
                        isAmtEnabled = true;
                    }
                    else
                    {
                        isAmtEnabled = false;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Method to Set selected Order Type
        /// This method will be used by other control
        /// </summary>
        /// <param name="_orderType"></param>

        internal override void SetOrderType(string _orderType)
        {
            // Types not in the current list are ignored, so a caller cannot select an order type
            // the exchange did not offer. Any exception here is swallowed.
            try
            {
                if (OrderTypes.Count > 0 && OrderTypes.Contains(_orderType))
                {
                    SelectedOrderType = _orderType;
                }
            }
            catch
            {
            }
        }

        public bool IsBuy
        {
            get => is_buy;
            set
            {
                if (is_buy == value)
                    return;

                // Switching sides reloads TransTypes for the current exchange and selects its
                // first entry. A CDS transaction type chosen for one side therefore does not carry
                // over a side change.
                is_buy = value;
                OnPropertyChanged(nameof(IsBuy));
                //Set TransTypes When Buy sell toggles
                TransTypes = NorenStores.userData.GetTransTypes(is_buy, exchange);
                if (TransTypes.Count > 0)
                {
                    selectedTransType = TransTypes[0];
                }
            }
        }

        public string Price
        {
            get => price;
            set
            {
                if (string.Equals(price, value, StringComparison.Ordinal))
                    return;

                price = value;
                OnPropertyChanged(nameof(Price));
            }
        }
        public string TriggerPrice
        {
            get => triggerPrice;
            set
            {
                if (string.Equals(triggerPrice, value, StringComparison.Ordinal))
                    return;

                triggerPrice = value;
                OnPropertyChanged(nameof(TriggerPrice));
            }
        }
        public string SLPrice
        {
            get => stopLossPrice;
            set
            {
                if (string.Equals(stopLossPrice, value, StringComparison.Ordinal))
                    return;

                stopLossPrice = value;
                OnPropertyChanged(nameof(SLPrice));
            }
        }

        public string TrailingSLPrice
        {
            get => trailingSLPrice;
            set
            {
                if (string.Equals(trailingSLPrice, value, StringComparison.Ordinal))
                    return;

                trailingSLPrice = value;
                OnPropertyChanged(nameof(TrailingSLPrice));
            }
        }

        public bool IsTrailingCheck
        {
            get => is_TrailingCheck;
            set
            {
                if (is_TrailingCheck == value)
                    return;

                is_TrailingCheck = value;
                OnPropertyChanged(nameof(IsTrailingCheck));
            }
        }
        public string Qty
        {
            get => qty;
            set
            {
                if (string.Equals(qty, value, StringComparison.Ordinal))
                    return;

                qty = value;
                OnPropertyChanged(nameof(Qty));
            }
        }
        public string Symbol
        {
            get => symbol;
            set
            {
                if (string.Equals(symbol, value, StringComparison.Ordinal))
                    return;

                symbol = value;
                OnPropertyChanged(nameof(Symbol));
            }
        }
        public string Token
        {
            get => token;
            set
            {
                if (string.Equals(token, value, StringComparison.Ordinal))
                    return;

                token = value;
                OnPropertyChanged(nameof(Token));
            }
        }
        public string AskPrice
        {
            get => askPrice;
            set
            {
                if (string.Equals(askPrice, value, StringComparison.Ordinal))
                    return;

                askPrice = value;
                OnPropertyChanged(nameof(AskPrice));
            }
        }
        public string BidPrice
        {
            get => bidPrice;
            set
            {
                if (string.Equals(bidPrice, value, StringComparison.Ordinal))
                    return;

                bidPrice = value;
                OnPropertyChanged(nameof(BidPrice));
            }
        }
        public bool AllowModify
        {
            get => allowModify;
            set
            {
                if (allowModify == value)
                    return;

                allowModify = value;
                OnPropertyChanged(nameof(AllowModify));
            }
        }
        public string OrderNumber
        {
            get => orderNumber;
            set
            {
                if (string.Equals(orderNumber, value, StringComparison.Ordinal))
                    return;

                orderNumber = value;
                OnPropertyChanged(nameof(OrderNumber));
            }
        }

        public ObservableCollection<string> OrderTypes
        {
            get => orderTypes;
            set
            {
                if (Equals(orderTypes, value))
                    return;

                orderTypes = value;
                OnPropertyChanged(nameof(OrderTypes));
            }
        }
        public string SelectedOrderType
        {
            get => selectedOrderType;
            set
            {
                if (string.Equals(selectedOrderType, value, StringComparison.Ordinal))
                    return;

                selectedOrderType = value;
                OnPropertyChanged(nameof(SelectedOrderType));
            }
        }
        public List<string> OrderDur
        {
            get => orderDur;
            set
            {
                if (Equals(orderDur, value))
                    return;

                orderDur = value;
                OnPropertyChanged(nameof(OrderDur));
            }
        }
        public string SelectedOrderDur
        {
            get => selectedOrderDur;
            set
            {
                if (string.Equals(selectedOrderDur, value, StringComparison.Ordinal))
                    return;

                selectedOrderDur = value;
                OnPropertyChanged(nameof(SelectedOrderDur));
            }
        }
        public List<string> TransTypes
        {
            get => transTypes;
            set
            {
                if (Equals(transTypes, value))
                    return;

                transTypes = value;
                OnPropertyChanged(nameof(TransTypes));
            }
        }
        /// <summary>
        /// Raw transaction type text. Only CDS orders and margin requests send it, through
        /// GetLibTransType; other exchanges derive the side from IsBuy.
        /// </summary>
        public string selectedTransType
        {
            get => selectedTransTypeValue;
            set
            {
                if (string.Equals(selectedTransTypeValue, value, StringComparison.Ordinal))
                    return;

                selectedTransTypeValue = value;
                OnPropertyChanged(nameof(selectedTransType));
            }
        }


        /// <summary>
        /// Computed from user data on every read, and never announced by change notification.
        /// </summary>
        public List<string> EnabledExch
        {
            get => NorenStores.userData.GetExchSegmentList(UFTConstants.OrderMode.Default);
        }


        #region MadePublic
        /// <summary>
        /// Parsed with GetDoubleValue wherever it is used. Validation requires 0 to 100 only for
        /// Market, AO and StopMarket types. SetScripDataToUC replaces the value with
        /// DataValidator's default for the scrip.
        /// </summary>
        public string mktProtPerc
        {
            get => mktProtPercText;
            set
            {
                if (string.Equals(mktProtPercText, value, StringComparison.Ordinal))
                    return;

                mktProtPercText = value;
                OnPropertyChanged(nameof(mktProtPerc));
            }
        }

        public bool isAmtEnabled
        {
            get => isAmtEnabled1;
            set
            {
                if (isAmtEnabled1 == value)
                    return;

                isAmtEnabled1 = value;
                OnPropertyChanged(nameof(isAmtEnabled));
            }
        }
        public ICommand cmdClickCOEOrderMargin
        {
            get => orderMarginClick;
            set
            {
                if (Equals(orderMarginClick, value))
                    return;

                orderMarginClick = value;
                OnPropertyChanged(nameof(cmdClickCOEOrderMargin));
            }
        }
        public RelayCommand cmdAmtToQtyCalc
        {
            get { return cmdClickAmtToQtyCalc; }
            set
            {
                if (Equals(cmdClickAmtToQtyCalc, value))
                    return;

                cmdClickAmtToQtyCalc = value;
                OnPropertyChanged(nameof(cmdAmtToQtyCalc));
            }
        }
        public RelayCommand cmdBrokerageCalculator
        {
            get => cmdBrokerageCalculate;
            set
            {
                if (Equals(cmdBrokerageCalculate, value))
                    return;

                cmdBrokerageCalculate = value;
                OnPropertyChanged(nameof(cmdBrokerageCalculator));
            }
        }
        public Brush OE_Color
        {
            get => OE_ColorBrush;
            set
            {
                if (Equals(OE_ColorBrush, value))
                    return;

                OE_ColorBrush = value;
                OnPropertyChanged(nameof(OE_Color));
            }
        }
        public string PlaceBtnText
        {
            get => PlaceBtnTextValue;
            set
            {
                if (string.Equals(PlaceBtnTextValue, value, StringComparison.Ordinal))
                    return;

                PlaceBtnTextValue = value;
                OnPropertyChanged(nameof(PlaceBtnText));
            }
        }
        /// <summary>
        /// Set by SetActView. PrepareOrder uses it to choose between ModifyOrder and a new order,
        /// and ClickOrderMargin uses it to choose between modify and new quantities.
        /// </summary>
        public override bool IsModifyMode
        {
            get => is_ModifyMode;
            set
            {
                if (is_ModifyMode == value)
                    return;

                is_ModifyMode = value;
                OnPropertyChanged(nameof(IsModifyMode));
            }
        }
        public bool RemarkEnabled
        {
            get => remarkEnabled;
            set
            {
                if (remarkEnabled == value)
                    return;

                remarkEnabled = value;
                OnPropertyChanged(nameof(RemarkEnabled));
            }
        }
        public override string OrderEntryTitle
        {
            get => orderEntryTitle;
            set
            {
                if (string.Equals(orderEntryTitle, value, StringComparison.Ordinal))
                    return;

                orderEntryTitle = value;
                OnPropertyChanged(nameof(OrderEntryTitle));
            }
        }
        public string AccountIdName
        {
            get => accountIdName;
            set
            {
                if (string.Equals(accountIdName, value, StringComparison.Ordinal))
                    return;

                accountIdName = value;
                OnPropertyChanged(nameof(AccountIdName));
            }
        }
        public bool IsCOTrial
        {
            get => is_COTrial;
            set
            {
                if (is_COTrial == value)
                    return;

                is_COTrial = value;
                OnPropertyChanged(nameof(IsCOTrial));
            }
        }

        public bool IsCOTrialEnabled
        {
            get => is_COTrialEnabled;
            set
            {
                if (is_COTrialEnabled == value)
                    return;

                is_COTrialEnabled = value;
                OnPropertyChanged(nameof(IsCOTrialEnabled));
            }
        }
        public RelayCommand cmdDefaultBtn
        {
            get { return cmdDefaultButton; }
            set
            {
                if (Equals(cmdDefaultButton, value))
                    return;

                cmdDefaultButton = value;
                OnPropertyChanged(nameof(cmdDefaultButton));
            }
        }
        public bool bShowDefaultBtn
        {
            get => b_ShowDefaultBtn;
            set
            {
                if (b_ShowDefaultBtn == value)
                    return;

                b_ShowDefaultBtn = value;
                OnPropertyChanged(nameof(bShowDefaultBtn));
            }
        }
        /// <summary>
        /// Read through the captured OEVM instance on each get; no change notification is raised
        /// for it.
        /// </summary>
        public bool IsBrokerageEnabled
        {
            get => OEVM.bEnableBrokerageCalc;
        }
        public string RemarksData
        {
            get => remarksDataText;
            set
            {
                if (string.Equals(remarksDataText, value, StringComparison.Ordinal))
                    return;

                remarksDataText = value;
                OnPropertyChanged(nameof(RemarksData));
            }
        }
        #endregion MadePublic

        #endregion Properties

        #region COE_Methods
        /// <summary>
        /// Switches the window between placing and modifying, and between buy and sell. Place views
        /// set Price from AskPrice or BidPrice, push the scrip and account to the selectors with a
        /// true flag, and unlock account and remarks. Modify views leave Price alone, pass an empty
        /// account with a false flag, push the scrip with a false flag, lock AllowModify and
        /// remarks, and append the order number to the title. For example, OrderNumber 123 gives
        /// Cover Order Modify123.
        /// </summary>
        public void SetActView(UFT_OrderEntryAct _act)
        {


            switch (_act)
            {
                case UFT_OrderEntryAct.OE_Buy:
                    OE_Color = UFTConstants.BuyColor;
                    PlaceBtnText = "Buy";
                    // IsBuy is set before Price, and its setter reloads the transaction types for
                    // the new side.
                    IsBuy = true;
                    Price = AskPrice;
                    IsModifyMode = false;
                    if (coverOrderEntry != null)
                    {
                        coverOrderEntry.scmScrips.SetScrip(Exchange, Token, true);
                        coverOrderEntry.clmClients.SetAccount(AccountId, true, string.Empty);
                    }
                    AllowModify = true;
                    RemarkEnabled = true;
                    OrderEntryTitle = "Cover Order Place";
                    break;

                case UFT_OrderEntryAct.OE_Sell:
                    OE_Color = UFTConstants.SellColor;
                    PlaceBtnText = "Sell ";
                    IsBuy = false;
                    Price = BidPrice;
                    IsModifyMode = false;
                    if (coverOrderEntry != null)
                    {
                        coverOrderEntry.scmScrips.SetScrip(Exchange, Token, true);
                        coverOrderEntry.clmClients.SetAccount(AccountId, true, string.Empty);
                    }
                    AllowModify = true;
                    RemarkEnabled = true;
                    OrderEntryTitle = "Cover Order Place";
                    break;

                case UFT_OrderEntryAct.OE_ModifyBuy:
                    OE_Color = UFTConstants.BuyColor;
                    PlaceBtnText = "Update";
                    IsBuy = true;
                    IsModifyMode = true;
                    if (coverOrderEntry != null)
                    {
                        coverOrderEntry.clmClients.SetAccount(string.Empty, false, string.Empty);
                        coverOrderEntry.scmScrips.SetScrip(Exchange, Token, false);
                    }
                    AllowModify = false;
                    RemarkEnabled = false;
                    OrderEntryTitle = "Cover Order Modify" + OrderNumber;
                    break;

                case UFT_OrderEntryAct.OE_ModifySell:
                    OE_Color = UFTConstants.SellColor;
                    PlaceBtnText = "Update";
                    IsBuy = false;
                    IsModifyMode = true;
                    if (coverOrderEntry != null)
                    {
                        coverOrderEntry.clmClients.SetAccount(string.Empty, false, string.Empty);
                        coverOrderEntry.scmScrips.SetScrip(Exchange, Token, false);
                    }
                    AllowModify = false;
                    RemarkEnabled = false;
                    OrderEntryTitle = "Cover Order Modify" + OrderNumber;
                    break;
            }
            // Runs after every act, including one that matches no case, using whatever scrip is
            // current.
            showNBShift = ShowNearbyShift(CurrentScrip);
        }

        /// <summary>
        /// Method to clear data in Scrip search box and order entry
        /// </summary>
        public void ClearCOEData()
        {
            // Resets the prices, trailing option, order item and search box, then reloads the
            // lists. When an exchange was set, clearing it reloads durations and transaction types
            // for no exchange, and SetOrderTypes then leaves only the user-enabled order types.
            TriggerPrice = string.Empty;
            SLPrice = string.Empty;
            mktProtPerc = "0";
            TrailingSLPrice = string.Empty;
            IsTrailingCheck = false;
            CurrentObItem = null;
            // Re-enables the default button in case an earlier placement left it disabled.
            bShowDefaultBtn = true;
            Exchange = string.Empty;
            Token = string.Empty;
            coverOrderEntry?.scmScrips.ResetWatchScrip();
            SetOrderTypes();
            if (OrderDur.Count > 0)
            {
                SelectedOrderDur = OrderDur[0];
            }
            try
            {
                // With the reset-on-order-entry setting on and the selected client not known to
                // the entity store, the account is cleared and the selector reset. Otherwise the
                // currently selected client is used.
                if (NorenStores.entityStore != null)
                {
                    string account = NorenStores.entityStore.GetSelectedClientId();
                    if (UFT_Helper.IsResetAccountOnOE() && !NorenStores.entityStore.ClientIdExist(account))
                    {
                        AccountId = string.Empty;
                        coverOrderEntry.clmClients.ResetToDefault();

                    }
                    else
                    {
                        AccountId = account;
                    }

                }
                // The remark box is emptied and, when OrdersStore.KeepLastRemarks is set, refilled
                // with the remarks of the last placed order. Any exception from the account or
                // remark steps is swallowed.
                coverOrderEntry.lglRemarkEditBox.Text = string.Empty;
                if (OrdersStore.KeepLastRemarks)
                {
                    coverOrderEntry.lglRemarkEditBox.Text = lastRemarks;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Method To Setup Order using provided params.
        /// </summary>
        /// <param name="_pump"></param>
        /// <param name="isBuy"></param>
        /// <param name="price"></param>
        /// <param name="SL"></param>
        /// <param name="mwi"></param>
        /// <returns></returns>
        public bool SetupOrder(PositionsItem _pump, bool isBuy, double price, double SL, MarketWatchItem mwi)
        {
            // Fills the entry from a position. The account comes from the position, the scrip and
            // prices come through the market watch overload, and the quantity closes the position
            // when the side opposes it. Buying against NetQty -50 gives 50 and selling against
            // NetQty 30 gives 30. Buying against 30, or either side with NetQty 0, gives 1. Always
            // returns true.
            AccountId = _pump.AcctId;
            SetupOrder(mwi, isBuy, price, SL);
            double qty = 0;
            if (isBuy && _pump.NetQty < 0)
            {
                qty = Math.Abs(_pump.NetQty);
            }
            else if (!isBuy && _pump.NetQty > 0)
            {
                qty = Math.Abs(_pump.NetQty);
            }
            else
            {
                qty = 1;
            }
            // The double is formatted with ToString, so 50 is shown as 50 without decimals.
            Qty = qty.ToString();
            return true;
        }

        public bool SetupOrder(MarketWatchItem _mwi, bool isBuy, double price, double SL)
        {
            //Clear Old Scrip Data. So that it will reload again.

            Exchange = string.Empty; // force to clear.
            // Setting empty just before forces the Exchange setter to reload the lists even when
            // the new scrip is on the same exchange as before.
            Exchange = _mwi.Exchange;
            Symbol = _mwi.Trading_Symbol;
            AskPrice = UFT_Helper.GetPriceAsDouble(_mwi.AskPrice1, _mwi.ScripInfo.PreciPoints).ToString();
            BidPrice = UFT_Helper.GetPriceAsDouble(_mwi.BidPrice1, _mwi.ScripInfo.PreciPoints).ToString();
            // SetActView below sets this side-based price again, and a non-zero price argument
            // then overrides it.
            Price = isBuy ? AskPrice : BidPrice;

            // Passing false skips the nearby-shift update here; SetActView recomputes it anyway.
            SetScripDataToUC(_mwi, false);

            if (string.IsNullOrEmpty(Price))
            {
                Price = "0";
            }

            // The place view is chosen from isBuy. It also sets IsBuy, the colour and the button
            // text, and pushes the scrip and account to the selectors again.
            if (isBuy)
            {
                SetActView(UFT_OrderEntryAct.OE_Buy);
            }
            else
            {
                SetActView(UFT_OrderEntryAct.OE_Sell);
            }

            // A zero price or stop loss argument keeps the defaults. For a buy with an ask of
            // 101.5 and price 0, Price ends as 101.5; with price 100 it ends as 100.
            if (price != 0)
            {
                Price = price.ToString();
            }

            if (SL != 0)
            {
                SLPrice = SL.ToString();
            }
            // Market and StopMarket orders carry no price, so Price is forced to 0 after all the
            // assignments above.
            if (SelectedOrderType == UFT_EntryOrderType.Market.ToString() || SelectedOrderType == UFT_EntryOrderType.StopMarket.ToString())
            {
                Price = "0";
            }
            coverOrderEntry.txtQty.Focus();

            return true;
        }

        /// <summary>
        /// Method for order setup from an order book item.
        /// </summary>
        /// <param name="_obItem"></param>
        /// <returns></returns>
        public bool SetupOrder(OrderBookItem _obItem)
        {
            //Clear Old Scrip Data. So that it will reload again.
            Exchange = string.Empty;
            // Copies an order book entry as a new order without changing the view. The scrip is
            // attached before Exchange is set, so the market protection default in
            // SetScripDataToUC uses the order type selected at that moment, before the exchange's
            // lists are reloaded.
            CurrentScrip = null;
            SetScripDataToUC(_obItem.mwItem, false);

            Exchange = _obItem.Exchange;
            Symbol = _obItem.TradingSymbol;
            // The full original quantity is copied here. The modify overloads use the unfilled
            // size instead.
            Qty = _obItem.Quantity.ToString();
            Price = _obItem.Price.ToString();
            // Ask and bid are set to the order price, so a later side switch in SetActView keeps
            // that price instead of a market quote.
            AskPrice = Price;
            BidPrice = Price;
            // If the scrip's option type is AO, the order type is set to AO directly. This
            // bypasses SetOrderType, so AO is selected even when it is not in OrderTypes.
            if ((CurrentScrip != null) && (CurrentScrip.ScripInfo.OptionType) == UFT_OptionType.AO.ToString())
            {
                SelectedOrderType = UFT_OptionType.AO.ToString();
            }
            if (SelectedOrderType == UFT_EntryOrderType.Market.ToString() || SelectedOrderType == UFT_EntryOrderType.StopMarket.ToString())
            {
                Price = "0";
            }
            coverOrderEntry.txtQty.Focus();

            return true;
        }

        /// <summary>
        /// Method for Modify order setup from an order book item.
        /// </summary>
        /// <param name="_obItem"></param>
        /// <param name="isModify"></param>
        /// <returns></returns>
        public bool SetupOrder(OrderBookItem _obItem, bool isModify)
        {
            //Clear Old Scrip Data. So that it will reload again.
            Exchange = string.Empty;
            // Loads an existing order for modification. CurrentObItem is kept so ModifyOrder and
            // modify-mode margin can read the original quantity, fill, price and side.
            CurrentScrip = null;
            CurrentObItem = _obItem;
            SetScripDataToUC(_obItem.mwItem, false);
            
            OrderNumber = _obItem.OrderNum;
            Exchange = _obItem.Exchange;
            Symbol = _obItem.TradingSymbol;
            // Replaces the default protection that SetScripDataToUC set above with the order's own
            // value.
            mktProtPerc = _obItem.MktProtPerc.ToString();
            // Set after Exchange, so it overrides the first order type that the exchange reload
            // selected.
            SelectedOrderType = _obItem.PriceType;
            // When the exchange text equals the OptionChain module name and the order is Limit,
            // StopLimit is removed from the offered types.
            if (exchange == UFT_APPModuleType.OptionChain.ToString() && SelectedOrderType == UFT_EntryOrderType.Limit.ToString())
            {
                OrderTypes.Remove(UFT_EntryOrderType.StopLimit.ToString());
            }
            // Only the unfilled part is shown, and ModifyOrder adds the filled quantity back
            // before sending. A 100 order with 40 filled shows 60; if GetActualQty returns 40 for
            // that fill and the 60 is left unchanged, it sends 100.
            Qty = _obItem.UnfilledSize.ToString();
            Price = _obItem.Price.ToString();
            AskPrice = Price;
            BidPrice = Price;
            AccountId = _obItem.Account;
            TriggerPrice = _obItem.TriggerPrice.ToString();
            SLPrice = _obItem.StopPrice.ToString();

            TrailingSLPrice = _obItem.TrailingPrice.ToString();
            selectedTransType = _obItem.TransactionType;
            RemarksData = _obItem.OrdRemarks;
            // The trailing option is checked exactly when the order has a non-zero trailing price.
            if (_obItem.TrailingPrice != 0)
            {
                IsTrailingCheck = true;
            }
            else
            {
                IsTrailingCheck = false;
            }
            // Both branches enter modify mode: true picks the buy-coloured modify view and false
            // the sell-coloured one.
            if (isModify)
            {
                SetActView(UFT_OrderEntryAct.OE_ModifyBuy);
            }
            else
            {
                SetActView(UFT_OrderEntryAct.OE_ModifySell);
            }

            // Runs after SetActView, which passed an empty account to the selector, so the
            // selector shows the order's own account, with the false flag.
            coverOrderEntry.clmClients.SetAccount(_obItem.Account, false, string.Empty);
            coverOrderEntry.txtQty.Focus();

            return true;
        }

        /// <summary>
        /// Method for Ordbook Context Menu.
        /// </summary>
        /// <param name="_order"></param>
        /// <param name="isModify"></param>
        /// <returns></returns>
        public bool SetupOrder(CNTOrderBookItem _order, bool isModify)
        {
            //Clear Old Scrip Data. So that it will reload again.
            Exchange = string.Empty;
            // Same flow for the context-menu item; since it can be stored in CurrentObItem,
            // CNTOrderBookItem is an OrderBookItem. The scrip is looked up in ScripsStore by
            // exchange and token rather than taken from the item. Market protection and remarks
            // are not copied here.
            CurrentScrip = null;
            CurrentObItem = _order;
            // If the lookup returns null, SetScripDataToUC clears the input boxes' scrip info and
            // Token.
            MarketWatchItem _mwi = ScripsStore.GetByToken(_order.Exchange, _order.Token);
            SetScripDataToUC(_mwi, false);
            OrderNumber = _order.OrderNum;
            Exchange = _order.Exchange;
            Symbol = _order.TradingSymbol;
            SelectedOrderType = _order.PriceType;
            Qty = _order.UnfilledSize.ToString();
            Price = _order.Price.ToString();
            AskPrice = Price;
            BidPrice = Price;
            AccountId = _order.Account;
            TriggerPrice = _order.TriggerPrice.ToString();
            SLPrice = _order.StopPrice.ToString();
            TrailingSLPrice = _order.TrailingPrice.ToString();
            selectedTransType = _order.TransactionType;
            if (_order.TrailingPrice != 0)
            {
                IsTrailingCheck = true;
            }
            else
            {
                IsTrailingCheck = false;
            }
            if (isModify)
            {
                SetActView(UFT_OrderEntryAct.OE_ModifyBuy);
            }
            else
            {
                SetActView(UFT_OrderEntryAct.OE_ModifySell);
            }
            coverOrderEntry.clmClients.SetAccount(_order.Account, false, string.Empty);
            coverOrderEntry.txtQty.Focus();
            return true;
        }

        /// <summary>
        /// Method To Set Price Tiks - Price Controls
        /// </summary>
        /// <param name="IsMarket"></param>
        public void SetPriceControls(bool IsMarket)
        {
            // A market entry makes the price box read-only; every other call makes it editable
            // again.
            if (IsMarket == true)
            {
                coverOrderEntry.txtPrice.IsTextEditable = false;
                return;
            }

            coverOrderEntry.txtPrice.IsTextEditable = true;
        }


        /// <summary>
        /// Method To Set scrip Related Data AFter ScripChanges.
        /// </summary>
        /// <param name="_mwi"></param>
        /// <param name="showNb"></param>
        public void SetScripDataToUC(MarketWatchItem _mwi, bool showNb)
        {
            // Makes _mwi current and spreads its details to the window. With scrip info present,
            // the quantity, price, trigger, stop loss and trailing boxes receive it, market
            // protection is reset to DataValidator's value for this scrip and order type, and
            // Token is copied. When showNb is set, showNBShift is also recomputed. With no scrip
            // or no info, the boxes get null, protection becomes 0 and Token becomes empty.
            CurrentScrip = _mwi;
            // Called with the item even when it is null, before the null check below.
            MarketWatchStore.UpdateOnDepthSubscription(_mwi, false);

            if (CurrentScrip != null && CurrentScrip.ScripInfo != null)
            {
                coverOrderEntry.txtQty.SetScripInfo(CurrentScrip.ScripInfo);
                coverOrderEntry.txtPrice.SetScripInfo(CurrentScrip.ScripInfo);
                coverOrderEntry.txtTrigPrice.SetScripInfo(CurrentScrip.ScripInfo);
                coverOrderEntry.txtStopLoss.SetScripInfo(CurrentScrip.ScripInfo);
                coverOrderEntry.lglTrailingPrice.SetScripInfo(CurrentScrip.ScripInfo);
                mktProtPerc = DataValidator.GetMarketProtection(CurrentScrip, SelectedOrderType, mktProtPerc);

                Token = _mwi.Token;
                if (showNb)
                {
                    showNBShift = ShowNearbyShift(CurrentScrip);
                }
            }
            else
            {
                coverOrderEntry.txtQty.SetScripInfo(null);
                coverOrderEntry.txtPrice.SetScripInfo(null);
                coverOrderEntry.txtTrigPrice.SetScripInfo(null);
                coverOrderEntry.txtStopLoss.SetScripInfo(null);
                coverOrderEntry.lglTrailingPrice.SetScripInfo(null);
                mktProtPerc = "0";
                Token = string.Empty;
            }
        }

        /// <summary>
        /// Method To Check Order Margin
        /// </summary>
        public void ClickOrderMargin()
        {
            // Returns without sending anything when no window is attached or validation fails.
            if (coverOrderEntry == null)
            {
                return;
            }

            if (ValidationCheckBeforeOrderMargin() == false)
            {
                return;
            }

            ScripData scripInfo = null;
            // Read after validation, which sets the price box to 0 for Market and StopMarket, so
            // the logged price matches that.
            string losAsString = coverOrderEntry.txtPrice.Text;
            OmsProtos.OrderMargin orderMarginElement = new OmsProtos.OrderMargin();

            if (CurrentScrip != null)
            {
                scripInfo = CurrentScrip.ScripInfo;
            }

            try
            {
                // In modify mode the request also carries the original order's quantity, filled
                // quantity, price, number and stop loss, plus the original trigger for stop types.
                // QtyToFill is the entered quantity plus the filled quantity, the same rule
                // ModifyOrder uses. Modify mode without CurrentObItem sends no QtyToFill.
                if (IsModifyMode)
                {
                    if (CurrentObItem != null)
                    {
                        orderMarginElement.RedOrgQty = UFT_Convertor.GetActualQty(CurrentObItem.Quantity, scripInfo);
                        orderMarginElement.TotalFillQty = UFT_Convertor.GetActualQty(CurrentObItem.TotalFillQty, scripInfo);
                        orderMarginElement.QtyToFill = coverOrderEntry.txtQty.GetQtyValue() + UFT_Convertor.GetActualQty(CurrentObItem.TotalFillQty, scripInfo);
                        orderMarginElement.RedOrgPrice = PriceConvertor.ConvertRupeesToPaisa(CurrentObItem.Price, scripInfo);
                        // Convert.ToUInt64 throws FormatException or OverflowException for a
                        // non-numeric or oversized order number; both are caught and logged below.
                        orderMarginElement.NorenOrdNum = Convert.ToUInt64(CurrentObItem.OrderNum);
                        orderMarginElement.RedOrgBlPrice = (int)PriceConvertor.ConvertRupeesToPaisa(CurrentObItem.StopPrice, scripInfo);
                        if (SelectedOrderType == Protos.UFT_EntryOrderType.StopLimit.ToString() || SelectedOrderType == UFT_EntryOrderType.StopMarket.ToString())
                        {
                            orderMarginElement.RedOrgTriggerPrice = PriceConvertor.ConvertRupeesToPaisa(CurrentObItem.TriggerPrice, scripInfo);
                        }
                    }
                }
                else
                {
                    orderMarginElement.QtyToFill = coverOrderEntry.txtQty.GetQtyValue();
                }

                orderMarginElement.AcctId = coverOrderEntry.clmClients.__getSelectedViewId();
                orderMarginElement.ExchSeg = Exchange;
                orderMarginElement.Product = "H";
                // Validation has already returned false unless CurrentScrip is set, so scripInfo
                // here comes from that scrip.
                orderMarginElement.Token = scripInfo.Token;

                orderMarginElement.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(losAsString, scripInfo);
                orderMarginElement.BlPrice = (int)PriceConvertor.ConvertRupeesToPaisa(coverOrderEntry.txtStopLoss.Text, scripInfo);
                orderMarginElement.PriceType = SelectedOrderType;

                // OrderMargin Transtype entry. Buy/Sell
                if (Exchange == UFT_SegmentType.CDS.ToString())
                {
                    // CDS maps the selected transaction type through GetLibTransType. Other
                    // exchanges send the B or S constant from IsBuy, matching
                    // CheckForOrderParameter.
                    orderMarginElement.TransType = UFT_Convertor.GetLibTransType(selectedTransType);
                }
                else
                {
                    orderMarginElement.TransType = IsBuy ? Protos.OrderTransactionType_Constants.B : Protos.OrderTransactionType_Constants.S;
                }

                // StopLimit sends both the limit price and the trigger. StopMarket zeroes the
                // price and sends only the trigger.
                if (SelectedOrderType == UFT_EntryOrderType.StopLimit.ToString())
                {
                    orderMarginElement.TriggerPrice = PriceConvertor.ConvertRupeesToPaisa(coverOrderEntry.txtTrigPrice.Text, scripInfo);
                }
                else if (SelectedOrderType == UFT_EntryOrderType.StopMarket.ToString())
                {
                    orderMarginElement.PriceToFill = 0L;
                    orderMarginElement.TriggerPrice = PriceConvertor.ConvertRupeesToPaisa(coverOrderEntry.txtTrigPrice.Text, scripInfo);
                }

                //Intrtoepkey
                if (scripInfo != null && !string.IsNullOrEmpty(scripInfo.InteropKey) && !string.IsNullOrWhiteSpace(scripInfo.InteropKey))
                {
                    // Interop fields are copied only when the key has non-blank text, and the
                    // interop segment only when it has text as well.
                    orderMarginElement.InteropKey = scripInfo.InteropKey;
                    if (!string.IsNullOrEmpty(scripInfo.InteropExchSeg) && !string.IsNullOrWhiteSpace(scripInfo.InteropExchSeg))
                    {
                        orderMarginElement.InteropExchSeg = scripInfo.InteropExchSeg;
                    }
                }

                // Mkt Prot Calc.
                double protPerc = GetDoubleValue(mktProtPerc);   // for market protection
                // Protection applies only above zero and only to Market and StopMarket.
                // ApplyMarketProtection updates the request by reference, and its return value
                // replaces the price used in the log.
                if (protPerc > 0)
                {
                    if (SelectedOrderType == Protos.UFT_EntryOrderType.StopMarket.ToString() || SelectedOrderType == Protos.UFT_EntryOrderType.Market.ToString())
                    {
                        losAsString = DataValidator.ApplyMarketProtection(ref orderMarginElement, CurrentScrip, protPerc).ToString();
                    }
                }

                // Log line fields, joined by pipes: exchange, order type, converted product,
                // account, symbol, entered quantity, price text and stop loss text.
                string logMsg = string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}", Exchange, SelectedOrderType, ExchProd_Data.ConvertProduct("H", MilaBex.NorenConstants.UFTDataForm.Segment), orderMarginElement.AcctId, Symbol, coverOrderEntry.txtQty.GetQtyValue(), losAsString, coverOrderEntry.txtStopLoss.Text);
                // The request goes to the shared order entry view model captured in OEVM.
                OEVM.CheckMargin(orderMarginElement, logMsg);
            }
            catch (FormatException e)
            {
                // Only format and overflow errors are caught and logged; any other exception
                // leaves this method.
                UFT_Helper.LogException(e);
            }
            catch (OverflowException e)
            {
                UFT_Helper.LogException(e);
            }
        }

        /// <summary>
        /// Method to convert Amount to Qty and set values to Qty Text Box
        /// </summary>
        private void AmtToQtyCalc()
        {
            // The search box's own validation runs first. If a selection still has no
            // CurrentScrip, the box is reset and the same warning message is shown.
            if (!coverOrderEntry.scmScrips.Validate(coverOrderEntry.Owner, Message_Res.SESS_Msg9))
            {
                return;
            }
            if (CurrentScrip == null)
            {
                coverOrderEntry.scmScrips.ResetWatchScrip();
                UFT_Helper.ShowMessageBox(coverOrderEntry.Owner, "Validation", Message_Res.SESS_Msg9, MilaBex.NorenConstants.IconType.WARN);
                return;
            }
            bool isBuy = MilaBex.UFT_Convertor.IsBuyTransaction(GetEnteredTransType(), true);
            // The calculator receives the quantity and price boxes themselves, plus the side
            // worked out the same way as in UpdateSelectedScrip.
            UFT_Invoker.InvokeWindow_AmtToQtyCalc(coverOrderEntry.txtQty, coverOrderEntry.txtPrice, isBuy, CurrentScrip);
        }

        /// <summary>
        /// Before calculate order margin this method will be called to validate if anything is missing in order entry
        /// </summary>
        /// <returns></returns>
        public bool ValidationCheckBeforeOrderMargin()
        {
            // Checks run in a fixed order, and the first failure returns false: account, scrip,
            // order type, account restriction, AO match, tradability, quantity, prices, stop-type
            // rules, stop loss, trailing, then circuit and protection limits.
            // isEntryForPriceValidate is true for every order type except Market, AO and
            // StopMarket, and it decides whether the price itself is checked.
            bool isEntryForPriceValidate = false;

            if (!coverOrderEntry.clmClients.ValidateSelection(coverOrderEntry.Owner))
            {
                return false;
            }
            if (!coverOrderEntry.scmScrips.Validate(coverOrderEntry.Owner, Message_Res.SESS_Msg9))
            {
                return false;
            }

            // An empty order type combo only moves focus there and shows no message. The
            // empty-text case below shows one as well.
            if (coverOrderEntry.cmbOrderType.SelectedItem == null)
            {
                coverOrderEntry.cmbOrderType.Focus();
                return false;
            }

            string errorMessage;
            if (!DataValidator.CheckAccountRestriction(coverOrderEntry.clmClients.__getSelectedViewId(), out errorMessage, true))
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(SelectedOrderType))
            {
                coverOrderEntry.cmbOrderType.Focus();
                UFT_Helper.ShowMessageBox(coverOrderEntry.Owner, "Validation", "Please Select Order Type", MilaBex.NorenConstants.IconType.WARN);
                return false;
            }
            // This check changes the window: Market and StopMarket entries get their price box set
            // to 0, even when a later check fails.
            if (SelectedOrderType == UFT_EntryOrderType.Market.ToString() || SelectedOrderType == UFT_EntryOrderType.StopMarket.ToString())
            {
                coverOrderEntry.txtPrice.Text = "0";
            }
            // An AO order type is accepted only for a scrip whose option type is also AO.
            if (SelectedOrderType == Protos.OrderPriceType_Constants.AO && CurrentScrip != null && CurrentScrip.ScripInfo.OptionType != Protos.OrderPriceType_Constants.AO)
            {
                UFT_Helper.ShowMessageBox(coverOrderEntry.Owner, "Validation", Message_Res.VALID_Msg9, MilaBex.NorenConstants.IconType.WARN);
                return false;
            }

            // A missing scrip fails here without a message of its own.
            if (CurrentScrip == null || !DataValidator.IsTradableInstrument(CurrentScrip.ScripInfo, coverOrderEntry.Owner))
            {
                return false;
            }

            if (!DataValidator.ValidateQty(coverOrderEntry.txtQty.Text, CurrentScrip.ScripInfo, coverOrderEntry.txtQty, coverOrderEntry.Owner, "Quantity"))
            {
                return false;
            }

            if (SelectedOrderType != Protos.UFT_EntryOrderType.Market.ToString() && SelectedOrderType != UFT_OptionType.AO.ToString() && SelectedOrderType != UFT_EntryOrderType.StopMarket.ToString())
            {
                isEntryForPriceValidate = true;
            }

            if (isEntryForPriceValidate && !DataValidator.ValidatePrice(coverOrderEntry.txtPrice.Text, CurrentScrip.ScripInfo, coverOrderEntry.txtPrice, coverOrderEntry.Owner, "Price"))
            {
                return false;
            }

            if (SelectedOrderType == UFT_EntryOrderType.StopLimit.ToString() || SelectedOrderType == UFT_EntryOrderType.StopMarket.ToString())
            {
                // Stop types are refused with the EOS duration, and their trigger must then be a
                // valid price. StopLimit also checks the trigger against the limit price for the
                // chosen side.
                if (SelectedOrderDur == UFT_OrderDuration_Constants.EOS)
                {
                    UFT_Helper.ShowMessageBox(coverOrderEntry.Owner, "Order Validation", $"{Exchange} doesn't support {SelectedOrderType} with {SelectedOrderDur}", MilaBex.NorenConstants.IconType.WARN);
                    return false;
                }
                if (!DataValidator.ValidatePrice(coverOrderEntry.txtTrigPrice.Text, CurrentScrip.ScripInfo, coverOrderEntry.txtTrigPrice, coverOrderEntry.Owner, "Trigger Price"))
                {
                    return false;
                }

                if (SelectedOrderType == UFT_EntryOrderType.StopLimit.ToString() && !DataValidator.ValidateTriggerPrice(IsBuy, coverOrderEntry.txtTrigPrice.Text, coverOrderEntry.txtPrice.Text, CurrentScrip.ScripInfo, coverOrderEntry.txtTrigPrice, coverOrderEntry.Owner))
                {
                    return false;
                }
            }



            // The stop loss leg is checked for every order type; the trailing price is checked
            // only when the trailing option is on.
            if (!DataValidator.ValidatePrice(coverOrderEntry.txtStopLoss.Text, CurrentScrip.ScripInfo, coverOrderEntry.txtStopLoss, coverOrderEntry.Owner, "Stop Loss Price"))
            {
                return false;
            }

            if (IsTrailingCheck && !DataValidator.ValidatePrice(coverOrderEntry.lglTrailingPrice.Text, CurrentScrip.ScripInfo, coverOrderEntry.lglTrailingPrice, coverOrderEntry.Owner, "Trailing Price"))
            {
                return false;
            }

            // Priced orders check the gap between price and stop loss, and the price against the
            // scrip's limits. Unpriced orders check the stop loss against a reference price and
            // require protection between 0 and 100, so 150 or -1 is refused while 0 passes.
            if (isEntryForPriceValidate)
            {
                if (!DataValidator.CheckPriceOffsetCircuit(IsBuy, coverOrderEntry.txtPrice.Text, coverOrderEntry.txtStopLoss.Text, coverOrderEntry.txtStopLoss, CurrentScrip, coverOrderEntry.Owner))
                {
                    return false;
                }

                if (!DataValidator.ValidatePrice(coverOrderEntry.txtPrice.Text, CurrentScrip, coverOrderEntry.txtPrice, coverOrderEntry.Owner, "Price"))
                {
                    return false;
                }
            }
            else
            {
                if (!DataValidator.CheckReferencePriceCircuit(IsBuy, coverOrderEntry.txtStopLoss.Text, coverOrderEntry.txtStopLoss, CurrentScrip, coverOrderEntry.Owner))
                {
                    return false;
                }

                double protPerc = GetDoubleValue(mktProtPerc);   // for market protection
                if (protPerc > 100 || protPerc < 0)
                {
                    coverOrderEntry.txtMktProtPerc.Focus();
                    UFT_Helper.ShowMessageBox(coverOrderEntry.Owner, "Validation", "0% to 100% Market Protection Allowed", MilaBex.NorenConstants.IconType.WARN);
                    return false;
                }

            }
            return true;
        }
        #endregion COE_Methods

        #region COE_CommandHandler
        private void DefaultBtn_Click()
        {
            PrepareOrder();
        }
        private void OrderMarginBtn_Click() //Margin Click
        {
            ClickOrderMargin();
        }
        /// <summary>
        /// Calculate Appropriate quantity for given amount.
        /// </summary>
        private void ClickAmtToQtyCalc()
        {
            AmtToQtyCalc();
        }

        /// <summary>
        /// Method to call Brokerage calculator.
        /// </summary>
        private void ClickBrokerageCalculator()
        {
            ClickBrokerage();
        }

        #endregion COE_CommandHandler

        #region COE_PrivateMethods
        /// <summary>
        /// Method to Update MW Values to selected scrip panel in COE.
        /// </summary>
        /// <param name="_mwi"></param>
        public override void ChangeScrip(MarketWatchItem _mwi)
        {
            // Loads a new scrip from market watch. Setting Exchange first reloads the lists when
            // the exchange differs, so in that case the order type checked below is the newly
            // selected one. Non-market types take the last traded price rather than the bid or
            // ask; Market and StopMarket take 0.
            if (_mwi == null)
            {
                return;
            }
            Exchange = _mwi.Exchange;
            Symbol = _mwi.Trading_Symbol;
            AskPrice = UFT_Helper.GetPriceAsDouble(_mwi.AskPrice1, _mwi.ScripInfo.PreciPoints).ToString();
            BidPrice = UFT_Helper.GetPriceAsDouble(_mwi.BidPrice1, _mwi.ScripInfo.PreciPoints).ToString();
            if (SelectedOrderType == UFT_EntryOrderType.Market.ToString() || SelectedOrderType == UFT_EntryOrderType.StopMarket.ToString())
            {
                Price = "0";
            }
            else
            {
                Price = UFT_Helper.GetPriceAsDouble(_mwi.LTP, _mwi.ScripInfo.PreciPoints).ToString();
            }
            // The search box is updated to the new scrip before its details reach the input boxes.
            // showNb is true, so the nearby-shift state is recomputed.
            coverOrderEntry.scmScrips.SetScrip(_mwi, true);
            SetScripDataToUC(_mwi, true);
        }

        /// <summary>
        /// Method To Reset UI After Place Order.
        /// </summary>
        public void ClearOrderFieldsAndSetFocusAfterOrderPlaced()
        {
            // With close-on-place on, the button flag is restored, the price box cleared and the
            // window closed, and the account is cleared when reset-on-order-entry is set.
            // Otherwise the window stays open with the flag left false, so PrepareOrder ignores
            // clicks until the delayed action below re-enables it.
            if (UFT_Helper.IsCloseOnOrderPlace())
            {
                bShowDefaultBtn = true;
                coverOrderEntry.txtPrice.Text = string.Empty;
                coverOrderEntry.Owner.Close();

                if (UFT_Helper.IsResetAccountOnOE())
                {
                    AccountId = string.Empty;
                    coverOrderEntry.clmClients.ResetToDefault();
                }
            }
            else
            {
                bShowDefaultBtn = false;
                string account = NorenStores.entityStore.GetSelectedClientId();
                // With reset-on-order-entry set, an empty or unknown selected client resets the
                // selector, and a known one is pushed to it together with the current exchange.
                if (UFT_Helper.IsResetAccountOnOE())
                {
                    if (string.IsNullOrEmpty(account) || !NorenStores.entityStore.ClientIdExist(account))
                    {
                        coverOrderEntry.clmClients.ResetToDefault();
                    }
                    else
                    {
                        coverOrderEntry.clmClients.SetAccount(account, true, Exchange);
                    }
                    coverOrderEntry.clmClients.ResetToDefault();
                }
                // The quantity box is set to 0 straight away; the delayed action below then clears
                // whichever box receives focus.
                coverOrderEntry.txtQty.Text = "0";
                // After the 150 delay passed to RunOnStaThreadWhenReady, the flag is restored.
                // Focus then goes to the price box when the COE_ADVANCED_TAG setting is true,
                // otherwise to the quantity box, and that box's text is cleared.
                UFT_Helper.RunOnStaThreadWhenReady.Invoke(150, new Action(() =>
                {
                    bShowDefaultBtn = true;
                    UTF_EditBox control = NorenStores.settingsStore.GetValue(UFTConstants.COE_ADVANCED_TAG, true) ? coverOrderEntry.txtPrice : coverOrderEntry.txtQty;
                    FocusManager.SetFocusedElement(coverOrderEntry.Owner, control);
                    Keyboard.Focus(control);
                    control.Clear();
                }));
            }
        }

        /// <summary>
        /// Method To Enable/Disable Controls
        /// </summary>
        /// <param name="ena"></param>
        public void SetAdvOptionControls(bool ena)
        {
            // true always disables and clears the trailing option. false enables it only for a
            // non-empty exchange listed in isCOTAllowed with an order type other than Market, and
            // that path leaves IsTrailingCheck as it was. Every other false case disables and
            // unchecks it, the same as true.
            if (ena)
            {
                IsTrailingCheck = false;
                IsCOTrial = false;
                IsCOTrialEnabled = false;
                return;
            }

            if (!string.IsNullOrEmpty(Exchange) && (NorenStores.userData.isCOTAllowed.Contains(Exchange)) && SelectedOrderType != UFT_EntryOrderType.Market.ToString())
            {
                IsCOTrial = true;
                IsCOTrialEnabled = true;
                return;
            }

            IsTrailingCheck = false;
            IsCOTrial = false;
            IsCOTrialEnabled = false;
        }

        /// <summary>
        /// Method to 
        ///1. Validate the order entry
        ///2. Prepare parameter for New Order or for Modify
        ///3. Send the order
        /// </summary>
        private void PrepareOrder()
        {
            // Re-entry guard: a click while a placement is running, or while the delayed reset is
            // pending, is ignored.
            if (!bShowDefaultBtn)
            {
                return;
            }
            bShowDefaultBtn = false;
            if (!ValidationCheckBeforeOrderMargin())
            {
                // Failed validation restores the flag so the user can correct the entry and try
                // again.
                bShowDefaultBtn = true;
                return;
            }

            // For modify Order Entry
            if (IsModifyMode)
            {
                // After a modify the flag is restored at once; ModifyOrder closes the window
                // itself once it has sent or stored the request.
                ModifyOrder();
                bShowDefaultBtn = true;
                return;
            }

            // Call for new order entry
            if (!CheckForOrderParameter())
            {
                // A false result means a check or confirmation stopped the order, so the flag is
                // restored here. A true result leaves restoring to
                // ClearOrderFieldsAndSetFocusAfterOrderPlaced.
                bShowDefaultBtn = true;
            }
        }

        /// <summary>
        /// Method For Modify Order Message
        /// </summary>   
        private void ModifyOrder()
        {
            // Builds and routes a modify request for CurrentObItem. That item must be set, because
            // its filled quantity and transaction type are read without a null check.
            ScripData scripInfo = null;
            OmsProtos.ModifyOrderParams modifyOrderElement = new OmsProtos.ModifyOrderParams();

            if (CurrentScrip != null)
            {
                scripInfo = CurrentScrip.ScripInfo;
            }

            modifyOrderElement.NorenOrdNum = GetULongValue(OrderNumber);
            // QtyToFill is the entered unfilled quantity plus the already filled quantity, in the
            // units that GetQtyValue and GetActualQty return.
            modifyOrderElement.QtyToFill = coverOrderEntry.txtQty.GetQtyValue() + UFT_Convertor.GetActualQty(CurrentObItem.TotalFillQty, scripInfo);
            modifyOrderElement.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(coverOrderEntry.txtPrice.Text, scripInfo);

            // Duration and price type come from the current selections, so changing them in the
            // window changes the order.
            modifyOrderElement.OrdDuration = SelectedOrderDur;
            modifyOrderElement.PriceType = SelectedOrderType;

            modifyOrderElement.BlPrice = (int)PriceConvertor.ConvertRupeesToPaisa(coverOrderEntry.txtStopLoss.Text, scripInfo);

            modifyOrderElement.SrcUserId = NorenStores.userData.LoggedInUser;
            modifyOrderElement.OrdSrc = UFT_BolSource.DealerApp;

            // TrailingPrice
            if (coverOrderEntry.lglTrailingCheck.IsChecked.GetValueOrDefault())
            {
                // The trailing price is sent only when the checkbox control itself is checked;
                // IsTrailingCheck is not consulted, and an unchecked or indeterminate box sends
                // none.
                modifyOrderElement.TrailingPrice = (int)PriceConvertor.ConvertRupeesToPaisa(coverOrderEntry.lglTrailingPrice.Text, scripInfo);
            }

            if (SelectedOrderType == UFT_EntryOrderType.StopLimit.ToString())
            {
                modifyOrderElement.TriggerPrice = PriceConvertor.ConvertRupeesToPaisa(coverOrderEntry.txtTrigPrice.Text, scripInfo);
            }
            else if (SelectedOrderType == UFT_EntryOrderType.StopMarket.ToString())
            {
                modifyOrderElement.PriceToFill = 0L;
                modifyOrderElement.TriggerPrice = PriceConvertor.ConvertRupeesToPaisa(coverOrderEntry.txtTrigPrice.Text, scripInfo);
            }

            // The side comes from the original order, not from IsBuy, and is passed to
            // ApplyMarketProtection for this request type.
            bool isBuy = MilaBex.UFT_Convertor.IsBuyTransaction(CurrentObItem.TransactionType, true);
            // Mkt Prot Calc.
            double protPerc = GetDoubleValue(mktProtPerc);   // for market protection
            if (protPerc > 0)
            {
                if (SelectedOrderType == Protos.UFT_EntryOrderType.StopMarket.ToString() || SelectedOrderType == Protos.UFT_EntryOrderType.Market.ToString())
                {
                    DataValidator.ApplyMarketProtection(ref modifyOrderElement, CurrentScrip, protPerc, isBuy);
                }
            }

            // Scrip validity and user confirmation are checked after the request is built. A
            // refusal returns without closing the window, and PrepareOrder then restores the
            // button flag.
            if (!DataValidator.ValidateScrip(CurrentScrip, string.Empty))
            {
                return;
            }
            if (!DataValidator.ConfirmOrder(modifyOrderElement, CurrentObItem, coverOrderEntry.txtQty.Text, coverOrderEntry.txtPrice.Text))
            {
                return;
            }

            // Routing by role: concentrator validation with an internal concentrator type stores
            // the request with the original order; a validation user stores it with the scrip
            // info; anyone else sends it through the broker and sees the order message.
            if (UFT_Helper.IsRoleEnabled("ConcentratorValidation") && selConcType == UFT_ConcentratorType.Internal.ToString())
            {
                OrdersStore.SaveStore((object)modifyOrderElement, CurrentObItem);
            }
            else if (UFT_Helper.IsRoleEnabled("ValidationUser"))
            {
                OrdersStore.SaveStore(modifyOrderElement, scripInfo, CurrentObItem);
            }
            else
            {
                NorenStores.norenBroker.SendReqToModifyOrder(modifyOrderElement, false, string.Empty);
                UFT_Helper.ShowOrderMessage(CurrentObItem.TransactionType, scripInfo.TradingSymbol, coverOrderEntry.txtQty.Text, coverOrderEntry.txtPrice.Text);
            }
            // Reached after any of the three routes, but not after an early return above.
            coverOrderEntry.Owner.Close(); //Closed only after send order

        }

        /// <summary>
        /// Method To Place New Order Using provided COE Data.
        /// </summary>
        /// <returns></returns>
        private bool CheckForOrderParameter()
        {
            // Builds and routes a new order from the window's boxes and selections. It returns
            // false when the margin, scrip, confirmation or circuit check stops the order, and
            // leaves the fields as they are. It returns true after routing, and also after a
            // format or overflow error, which is logged before the same reset runs.
            ScripData scripInfo = null;
            // Holds the price text shown in the confirmation. After market protection it becomes
            // the protected price that ApplyMarketProtection returns.
            string losAsString = coverOrderEntry.txtPrice.Text;
            OmsProtos.PlaceOrderParams newOrder = new OmsProtos.PlaceOrderParams();

            if (CurrentScrip != null)
            {
                scripInfo = CurrentScrip.ScripInfo;
            }
            try
            {
                newOrder.AcctId = coverOrderEntry.clmClients.__getSelectedViewId();
                newOrder.QtyToFill = coverOrderEntry.txtQty.GetQtyValue();
                newOrder.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(losAsString, scripInfo);
                newOrder.Product = "H";

                newOrder.BlPrice = (int)PriceConvertor.ConvertRupeesToPaisa(coverOrderEntry.txtStopLoss.Text, scripInfo);
                newOrder.CustFirm = UFT_API_Bol.CM_CUSTOMERFIRM;

                newOrder.ExchSeg = Exchange;
                newOrder.TradingSymbol = Symbol;

                newOrder.PriceType = SelectedOrderType;
                newOrder.OrdDuration = SelectedOrderDur;

                newOrder.OrdRemarks = coverOrderEntry.lglRemarkEditBox.Text;
                newOrder.UserId = NorenStores.userData.LoggedInUser;
                newOrder.OrdSrc = UFT_BolSource.DealerApp;

                if (Exchange == UFT_SegmentType.CDS.ToString())
                {
                    newOrder.TransType = UFT_Convertor.GetLibTransType(selectedTransType);
                }
                else
                {
                    newOrder.TransType = IsBuy ? Protos.OrderTransactionType_Constants.B : Protos.OrderTransactionType_Constants.S;
                }

                if (coverOrderEntry.lglTrailingCheck.IsChecked.GetValueOrDefault())
                {
                    newOrder.TrailingPrice = (int)PriceConvertor.ConvertRupeesToPaisa(coverOrderEntry.lglTrailingPrice.Text, scripInfo);
                }

                if (SelectedOrderType == Protos.UFT_EntryOrderType.StopLimit.ToString())
                {
                    newOrder.TriggerPrice = PriceConvertor.ConvertRupeesToPaisa(coverOrderEntry.txtTrigPrice.Text, scripInfo);
                }
                else if (SelectedOrderType == UFT_EntryOrderType.StopMarket.ToString())
                {
                    newOrder.PriceToFill = 0L;
                    newOrder.TriggerPrice = PriceConvertor.ConvertRupeesToPaisa(coverOrderEntry.txtTrigPrice.Text, scripInfo);
                }

                // Mkt Prot Calc.
                double protPerc = GetDoubleValue(mktProtPerc);   // for market protection
                if (protPerc > 0)
                {
                    if (SelectedOrderType == Protos.UFT_EntryOrderType.StopMarket.ToString() || SelectedOrderType == Protos.UFT_EntryOrderType.Market.ToString())
                    {
                        losAsString = DataValidator.ApplyMarketProtection(ref newOrder, CurrentScrip, protPerc).ToString();
                    }
                }


                // The stored margin result is enforced only when the margin check was clicked in
                // the shared order entry view model.
                if (NorenStores.orderEntryWindowViewModel.IsCheckMarginClicked)
                {
                    if (!DataValidator.ValidateMargin(NorenStores.orderEntryWindowViewModel.StatusOrderMargin, NorenStores.orderEntryWindowViewModel.StatusTotalCash, NorenStores.orderEntryWindowViewModel.StatusRemarks))
                    {
                        return false;
                    }
                }

                if (!DataValidator.ValidateScrip(CurrentScrip, string.Empty))
                {
                    return false;
                }

                // The confirmation shows the symbol, the quantity text and the possibly protected
                // price; the circuit limit check then uses the built request.
                if (!DataValidator.ConfirmOrder(newOrder, Symbol, coverOrderEntry.txtQty.Text, losAsString))
                {
                    return false;
                }

                if (!DataValidator.CheckIsOrderPriceInCircuitLimit(CurrentScrip, newOrder))
                {
                    return false;
                }

                // Same role routing as ModifyOrder, except that the internal concentrator store
                // receives no order item.
                if (UFT_Helper.IsRoleEnabled("ConcentratorValidation") && selConcType == UFT_ConcentratorType.Internal.ToString())
                {
                    OrdersStore.SaveStore((object)newOrder, null);

                }
                else if (UFT_Helper.IsRoleEnabled("ValidationUser"))
                {
                    OrdersStore.SaveStore(newOrder, scripInfo);
                }
                else
                {
                    NorenStores.norenBroker.PlaceNewOrder(newOrder, 0, string.Empty, scripInfo.InstrumentName);
                    UFT_Helper.ShowOrderMessage(newOrder.TransType, scripInfo.TradingSymbol, coverOrderEntry.txtQty.Text, coverOrderEntry.txtPrice.Text, false);
                }
            }
            catch (FormatException e)
            {
                UFT_Helper.LogException(e);
            }
            catch (OverflowException e)
            {
                UFT_Helper.LogException(e);
            }

            // Saved before the reset, so ClearCOEData can restore it when KeepLastRemarks is on.
            lastRemarks = coverOrderEntry.lglRemarkEditBox.Text;
            ClearOrderFieldsAndSetFocusAfterOrderPlaced();
            return true;
        }

        private void CovereVMCallback()
        {
            UpdateSelectedScrip();
        }

        #endregion COE_PrivateMethods

        #region Brokerage Calculator
        /// <summary>
        /// Method To Open Brokerage Calculator When Brokerage Button Clicked
        /// </summary>
        public void ClickBrokerage()
        {
            // Validates the same way as the margin check, then asks ReqBroker for a handshake
            // token using the session ID, with OnBrokerageResponseReceived as the callback. With
            // no session ID, an info log message is shown instead.
            if (coverOrderEntry == null)
            {
                return;
            }
            if (!ValidationCheckBeforeOrderMargin())
            {
                return;
            }

            //Prepare Brokerage Param
            string freshTocken = NorenStores.userData.UserSessionID;

            if (!string.IsNullOrEmpty(freshTocken))
            {
                MilaBex.ReqBroker.GetHandShakeToken(OnBrokerageResponseReceived, freshTocken, string.Empty);
                return;
            }

            UFT_Helper.ShowLogMessage(Message_Res.SESS_3, string.Empty, MilaBex.NorenConstants.LogMsgType.Info);
        }

        /// <summary>
        /// Method To Set Data For Brokerage Calculator
        /// </summary>
        /// <param name="body"></param>
        /// <param name="isError"></param>
        /// <param name="data1"></param>
        /// <param name="Params"></param>
        public void OnBrokerageResponseReceived(ProtoBuf.IExtensible body, bool isError, byte[] data1, byte[] Params)
        {
            // The work runs on the UI thread through Dispatcher.Invoke, which waits for it to
            // finish, because it reads bound properties and window controls.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                if (data1 == null)
                {
                    return;
                }
                // The response bytes are read as ASCII and split on the pipe character; the first
                // piece becomes the start of the URL.
                string splitData = System.Text.Encoding.ASCII.GetString(data1);
                // Price is captured before the error check. A price of 0 is replaced below by the
                // last traded price or, if that is also 0, by the previous close, so LTP 0 and a
                // close of 250 give 250.
                string priceText = Price;
                if (isError)
                {
                    return;
                }
                // The Params bytes are deserialized into UserDetails, whose session OTP goes into
                // the query string. If deserialization yields null, the handler ends.
                OmsProtos.UserDetails userDetails = UFT_Convertor.ProtoDeSerializer<OmsProtos.UserDetails>(Params, true);
                if (userDetails == null)
                {
                    return;
                }
                string token = null;
                string[] splittedData = splitData.Split('|');
                try
                {
                    token = splittedData[0];
                }
                catch
                {
                }
                string TransType = IsBuy ? Protos.OrderTransactionType_Constants.B : Protos.OrderTransactionType_Constants.S;
                if (priceText == "0")
                {
                    if (CurrentScrip.LTP != 0)
                    {
                        priceText = CurrentScrip.LTP.ToString();
                    }
                    else
                    {
                        priceText = CurrentScrip.Previous_Close.ToString();
                    }
                }

                // Only BrokerAdmin users get the calculator opened; other privileges finish
                // without any action.
                if (NorenStores.userData.UserPrivilege == MilaBex.NorenConstants.UserPrev.BrokerAdmin)
                {

                    // Query fields, in order: user, account, region, symbol, entered quantity,
                    // price, exchange, side, lot size, symbol name, instrument name, the two
                    // multipliers, token and OTP. NorenUtils Base64-encodes the whole string, and
                    // it is appended to the token as the data parameter.
                    string CmdFormat = "UserId=" + NorenStores.userData.LoggedInUser +
                       "&PostId=" + AccountId +
                       "&Branch=" + NorenStores.userData.Region +
                       "&Symbol=" + CurrentScrip.Trading_Symbol +
                       "&Qty=" + coverOrderEntry.txtQty.GetQtyValue() +
                       "&Price=" + priceText +
                       "&Exchang=" + Exchange +
                       "&TransType=" + TransType +
                       "&LotSize=" + CurrentScrip.ScripInfo.LotSize +
                       "&SymbolName=" + CurrentScrip.ScripInfo.SymbolName +
                       "&InstrumentName=" + CurrentScrip.ScripInfo.InstrumentName +
                       "&Multiplier=" + CurrentScrip.ScripInfo.Multiplier +
                       "&PriceMultiplier=" + CurrentScrip.ScripInfo.PriceMultiplier +
                       "&Token=" + CurrentScrip.Token +
                       "&OTP=" + userDetails.UserSessOtp;

                    string url = token + "&data=" + NorenUtils.GetBase64Encode(CmdFormat);

                    // The log line uses the Qty and Price properties, not the quantity box value
                    // or the substituted price sent in the query.
                    string LogMsg = Message_Res.BROK + ": " + AccountId + " " +
                        Message_Res.VALID_Msg17 + " : " + Exchange +
                        Message_Res.SCRIP + " : " + CurrentScrip.Trading_Symbol +
                        Message_Res.QTY + " : " + Qty +
                        Message_Res.PRICE + " : " + Price;

                    UFT_Helper.ShowLogMessage(LogMsg, string.Empty, MilaBex.NorenConstants.LogMsgType.Info);

                    // The finished URL is handed to ApiUtils.Safe_StartProcess.
                    ApiUtils.Safe_StartProcess(url);
                }
            }));
        }
        #endregion Brokerage Calculator
    }

}
