using System.Collections.Generic;
using System.Collections.ObjectModel;
using SyreVex;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// View model of the create-basket (BLU) window (BluCreateBasket): the scrip, exchange,
    /// price, the sender/target sub ids and the modes of the basket being created.
    /// </summary>
    public sealed partial class BluCreateBasketViewModel : BaseWinViewModel
    {
        public BluCreateBasketViewModel()
        {
            cmdCreateBasket = new RelayCommand(CreateBasket);
            cmdModifyBasket = new RelayCommand(ModifyBasket);
        }

        /// <summary>
        /// The window's action buttons: a new basket from the form, and the modification of the
        /// basket the form was filled from.
        /// </summary>
        public RelayCommand cmdCreateBasket { get; }
        public RelayCommand cmdModifyBasket { get; }

        private MarketWatchItem _CurrentScrip;
        public MarketWatchItem CurrentScrip { get => _CurrentScrip; set => SetProperty(ref _CurrentScrip, value); }

        private string _Exchange;
        public string Exchange { get => _Exchange; set => SetProperty(ref _Exchange, value); }

        /// <summary>
        /// Exchange chosen last in the window.
        /// </summary>
        private string _LastSelectedExch;
        public string LastSelectedExch { get => _LastSelectedExch; set => SetProperty(ref _LastSelectedExch, value); }

        private string _Price;
        public string Price { get => _Price; set => SetProperty(ref _Price, value); }

        /// <summary>
        /// Target sub ids the account may use.
        /// </summary>
        private ObservableCollection<string> _EnabledSubId = new ObservableCollection<string>();
        public ObservableCollection<string> EnabledSubId { get => _EnabledSubId; set => SetProperty(ref _EnabledSubId, value); }

        private string _SelectedTargetSubId;
        public string SelectedTargetSubId { get => _SelectedTargetSubId; set => SetProperty(ref _SelectedTargetSubId, value); }

        private string _SelectedSenderCompId;
        public string SelectedSenderCompId { get => _SelectedSenderCompId; set => SetProperty(ref _SelectedSenderCompId, value); }

        /// <summary>
        /// The create button is enabled again when the server has answered the last basket request.
        /// </summary>
        private bool _EnableCreateBasketBtn = true;
        public bool EnableCreateBasketBtn { get => _EnableCreateBasketBtn; set => SetProperty(ref _EnableCreateBasketBtn, value); }

        private bool _IsAnyMode;
        public bool IsAnyMode { get => _IsAnyMode; set => SetProperty(ref _IsAnyMode, value); }

        private bool _IsMultilineEnabled;
        public bool IsMultilineEnabled { get => _IsMultilineEnabled; set => SetProperty(ref _IsMultilineEnabled, value); }

        private bool _CheckMultiline;
        public bool CheckMultiline { get => _CheckMultiline; set => SetProperty(ref _CheckMultiline, value); }

        private bool _CheckNOE;
        public bool CheckNOE { get => _CheckNOE; set => SetProperty(ref _CheckNOE, value); }

        /// <summary>
        /// The window this model fills; set by the window when it is created.
        /// </summary>
        private BluCreateBaksetWindow _window;

        /// <summary>
        /// Exchanges the window's scrip search leaves out; none unless a caller adds some.
        /// </summary>
        public List<string> ExcludedExchanges { get; } = new List<string>();

        private bool _IsBuy = true;
        public bool IsBuy { get => _IsBuy; set => SetProperty(ref _IsBuy, value); }

        private bool _IsOption;
        public bool IsOption { get => _IsOption; set => SetProperty(ref _IsOption, value); }

        /// <summary>
        /// Set while the MARKET PROTECTION order type is chosen.
        /// </summary>
        private bool _IsMarketProtection;
        public bool IsMarketProtection { get => _IsMarketProtection; set => SetProperty(ref _IsMarketProtection, value); }

        /// <summary>
        /// True when the form is filled again for a new basket from a scrip or book row, false when
        /// a basket is taken over as it is (its own side kept).
        /// </summary>
        private bool _IsRevise = true;
        public bool IsRevise { get => _IsRevise; set => SetProperty(ref _IsRevise, value); }

        private string _AccountId = string.Empty;
        public string AccountId { get => _AccountId; set => SetProperty(ref _AccountId, value); }

        private string _Qty = string.Empty;
        public string Qty { get => _Qty; set => SetProperty(ref _Qty, value); }

        /// <summary>
        /// The order type chosen in the window (its list's text: LIMIT, MARKET, SL-LIMIT,
        /// SL-MARKET); null until one is chosen.
        /// </summary>
        private string _SelectedOrderType;
        public string SelectedOrderType { get => _SelectedOrderType; set => SetProperty(ref _SelectedOrderType, value); }

        /// <summary>
        /// The soft limit price (the window's trigger box); empty for none.
        /// </summary>
        private string _SoftLimitPrice = string.Empty;
        public string SoftLimitPrice { get => _SoftLimitPrice; set => SetProperty(ref _SoftLimitPrice, value); }

        /// <summary>
        /// The basket the form was filled from, which Modify sends for; null for a form filled
        /// from a scrip.
        /// </summary>
        private BluBookItem _FormBasket;

        public void SetWindow(BluCreateBaksetWindow window)
        {
            _window = window;
        }

        /// <summary>
        /// The account chosen in the window; a given sub id replaces the selected one, null keeps
        /// it, and an empty exchange keeps the current one.
        /// </summary>
        public void SetAccount(string exchange, string clientCode, string targetSubId)
        {
            if (!string.IsNullOrEmpty(exchange))
                Exchange = exchange;
            AccountId = clientCode ?? string.Empty;
            if (targetSubId != null)
                SelectedTargetSubId = targetSubId;
        }

        /// <summary>
        /// The scrip the basket is created for; its exchange becomes the form's exchange, the
        /// search box shows it (no scrip clears the box) and the quantity and price boxes take its
        /// lot and tick data.
        /// </summary>
        public void SetScrip(MarketWatchItem scrip)
        {
            CurrentScrip = scrip;
            if (scrip != null)
                Exchange = scrip.Exchange;
            if (scrip == null)
                _window?.SBoxScrip.ResetWatchScrip();
            else
                _window?.SBoxScrip.SetScrip(scrip, false);
            _window?.cbqty.SetScripInfo(scrip?.ScripInfo);
            _window?.txt_OrdPrice.SetScripInfo(scrip?.ScripInfo);
        }

        public void SetMarketProtection(bool marketProtection)
        {
            IsMarketProtection = marketProtection;
        }

        public void SetInstrumentType(UFTConstants.xf instrumentType)
        {
            IsOption = instrumentType == UFTConstants.xf.Option;
        }

        public void FillFromScrip(MarketWatchItem scrip, bool isBuy, bool isOption)
        {
            SetScrip(scrip);
            SetSide(isBuy ? UFTConstants.xf.Buy : UFTConstants.xf.Sell);
            IsOption = isOption;
        }

        /// <summary>
        /// Prefills the form from a basket: its scrip, side, account, quantity still to fill and
        /// price (the soft limit when it has one).
        /// </summary>
        public void FillFromBasket(BluBookItem basket, bool isBuy, bool isOption = false)
        {
            if (basket == null) return;
            FillFromScrip(basket.ScripInfo, isBuy, isOption);
            _FormBasket = basket;
            AccountId = basket.AccId;
            Qty = basket.Qtytofill.ToString();
            Price = string.IsNullOrEmpty(basket.SoftLimitPrice) ? basket.PriceTofill.ToString() : basket.SoftLimitPrice;
        }

        public void SetSide(UFTConstants.xf side)
        {
            IsBuy = side != UFTConstants.xf.Sell;
        }

        /// <summary>
        /// Clears the scrip (the search box and the form) when asked to.
        /// </summary>
        public void ClearScrip(bool clearScrip)
        {
            if (!clearScrip) return;
            _window?.SBoxScrip.ResetWatchScrip();
            SetScrip((MarketWatchItem)null);
        }

        /// <summary>
        /// Resets the form before it is filled again: no scrip, no quantity, price 0, buy side.
        /// </summary>
        public void ResetForm(bool isRevise)
        {
            IsRevise = isRevise;
            SetScrip((MarketWatchItem)null);
            _FormBasket = null;
            Qty = string.Empty;
            Price = "0";
            SoftLimitPrice = string.Empty;
            SelectedOrderType = null;
            IsBuy = true;
            IsOption = false;
            IsMarketProtection = false;
            EnableCreateBasketBtn = true;
        }

        /// <summary>
        /// A limit order starts at the scrip's last traded price.
        /// </summary>
        public void SetPriceToLtp()
        {
            if (CurrentScrip == null || CurrentScrip.LTP <= 0) return;
            Price = CurrentScrip.LTP.ToString(MilaBex.PriceConvertor.GetPriceFormat(CurrentScrip.ScripInfo));
        }

        /// <summary>
        /// Sends a new basket from the form (scrip, side, account, quantity, order type, price and
        /// soft limit); the reply goes to FHandle_Blu_CreateBasket_Action_Accepted, which announces
        /// the new basket id (or the rejection) and gives the button back when the reply ends, and
        /// the basket reaches the BLU book through its broadcast.
        /// </summary>
        public void CreateBasket()
        {
            ScripData scripData = CurrentScrip?.ScripInfo;
            if (!ValidateForm(scripData, SelectedOrderType))
                return;
            OmsProtos.BasketOrderParams basket = FormParams(scripData, SelectedOrderType);
            basket.Token = CurrentScrip.Token;
            basket.Segment = scripData.Segment;
            basket.OrdDuration = MilaBex.NorenConstants.OrderDurationDAY;
            basket.BasketInitiatorUserId = NorenStores.userData.LoggedInUser;
            // The button stays off until the reply ends (its handler gives it back), so a second
            // press sends no second basket.
            EnableCreateBasketBtn = false;
            NorenBluApi.BluOrdBroker.BluCreateBasket(NorenStores.NorenBlu_Handler.FHandle_Blu_CreateBasket_Action_Accepted, basket, null);
        }

        /// <summary>
        /// Sends the form's quantity, order type (the basket's own when none is chosen), price and
        /// soft limit as the modification of the basket the form was filled from; the reply goes
        /// to FHandle_Blu_ModifyBasket_Action_Accepted, which gives the button back when it ends.
        /// </summary>
        public void ModifyBasket()
        {
            BluBookItem formBasket = _FormBasket;
            ScripData scripData = CurrentScrip?.ScripInfo;
            string orderType = SelectedOrderType ?? formBasket?.PriceType;
            if (formBasket == null || !ValidateForm(scripData, orderType))
                return;
            OmsProtos.BasketOrderParams basket = FormParams(scripData, orderType);
            basket.BasketOrderId = MilaBex.UFT_Convertor.GetULongValue(formBasket.BasketOrdId);
            basket.AcctId = formBasket.AccId;
            basket.BasketInitiatorUserId = NorenStores.userData.LoggedInUser;
            basket.BasketOwnerUserId = formBasket.BktOwnUserId;
            basket.OrdRemarks = formBasket.OrdRemarks;
            basket.ClOrdId = formBasket.ClOrdId;
            basket.OrgClOrdId = formBasket.OrgClOrdId;
            EnableCreateBasketBtn = false;
            NorenBluApi.BluOrdBroker.BluModifyBasket(NorenStores.NorenBlu_Handler.FHandle_Blu_ModifyBasket_Action_Accepted, basket);
        }

        /// <summary>
        /// A scrip, a quantity the scrip takes and an order type are needed before a send.
        /// </summary>
        private bool ValidateForm(ScripData scripData, string orderType)
        {
            if (!DataValidator.ValidateQty(Qty, scripData, _window?.cbqty, _window, "Qty"))
                return false;
            if (string.IsNullOrEmpty(orderType))
            {
                UFT_Helper.ShowMessageBox(_window, "Warning", "Select the order type.", MilaBex.NorenConstants.IconType.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The request fields the form gives: symbol, exchange, side, account, user, order type
        /// (as the BLU server names it), quantity in exchange units, price in paisa and the soft
        /// limit (long.MinValue for none, as the BLU book's price modifications send it).
        /// </summary>
        private OmsProtos.BasketOrderParams FormParams(ScripData scripData, string orderType)
        {
            OmsProtos.BasketOrderParams basket = new OmsProtos.BasketOrderParams();
            DataValidator.SetTimeStamp(basket);
            basket.TradingSymbol = CurrentScrip.Trading_Symbol;
            basket.ExchSeg = CurrentScrip.Exchange;
            basket.TransType = IsBuy ? MilaBex.NorenConstants.OMS_MSG_TRANSACTION_TYPE_BUY : MilaBex.NorenConstants.OMS_MSG_TRANSACTION_TYPE_SELL;
            basket.AcctId = AccountId;
            basket.UserId = NorenStores.userData.LoggedInUser;
            basket.OrdSrc = MilaBex.NorenConstants.UsrOrdSourceTypes.UFT_Trader;
            basket.PriceType = orderType switch
            {
                "LIMIT" => MilaBex.NorenConstants.PriceTypeLimit,
                "MARKET" => MilaBex.NorenConstants.PriceTypeMarket,
                "SL-LIMIT" => MilaBex.NorenConstants.OmsPriceTypes.SL_LMT,
                "SL-MARKET" => MilaBex.NorenConstants.OmsPriceTypes.SL_MKT,
                _ => orderType,
            };
            basket.QtyToFill = MilaBex.UFT_Convertor.GetActualQty(Qty, scripData);
            basket.PriceToFill = MilaBex.PriceConvertor.ConvertRupeesToPaisa(string.IsNullOrEmpty(Price) ? "0" : Price, scripData);
            basket.SoftPrice = string.IsNullOrEmpty(SoftLimitPrice) ? long.MinValue : MilaBex.PriceConvertor.ConvertRupeesToPaisa(SoftLimitPrice, scripData);
            return basket;
        }
    }
}
