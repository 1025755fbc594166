namespace SyvaDex
{
    public partial class OrderEntryViewModel
    {
        private static System.Windows.Media.Brush buyColor = UFTConstants.BuyColor;
        private static System.Windows.Media.Brush sellColor = UFTConstants.SellColor;

        /// <summary>
        /// The order entry's buy and sell colours (the colour tab's picks); a null colour is kept
        /// as it was.
        /// </summary>
        public static void SetBuySellColors(System.Windows.Media.Brush buy, System.Windows.Media.Brush sell = null)
        {
            if (buy != null) buyColor = buy;
            if (sell != null) sellColor = sell;
        }

        /// <summary>
        /// The leg of a cover or bracket order the form modifies (its stop-loss or profit order
        /// type, UFTConstants.STR_SNO_*), set before the order is loaded; null for a plain order.
        /// </summary>
        public string CoboModifyLeg { get; private set; }

        public void AllowModifyFieldsForCOBO(string legOrderType)
        {
            CoboModifyLeg = legOrderType;
        }

        /// <summary>
        /// The form places an after-market order (PlaceOrderParams.Amo); the AMO invokers set it
        /// each time they open the form, after ResetOrderEntry has cleared it.
        /// </summary>
        private bool _IsAMO;
        public bool IsAMO { get => _IsAMO; set => SetProperty(ref _IsAMO, value); }

        /// <summary>
        /// Side and price picked on a scrip alert: the alert's scrip is filled as a market watch
        /// row is.
        /// </summary>
        public void FillOrderEntry(ScripAlItems alert, bool isBid, double price)
        {
            FillOrderEntry(alert?.mwitem2, isBid, price);
        }
        private bool _IsDealOrSLVisible;

        /// <summary>
        /// The deal / stop-loss controls of the form show for the stop-loss product only.
        /// </summary>
        public bool IsDealOrSLVisible { get => _IsDealOrSLVisible; set => SetProperty(ref _IsDealOrSLVisible, value); }

        public void EnableDealorSLVisibility(bool visible)
        {
            IsDealOrSLVisible = visible;
        }

        /// <summary>
        /// Deals the order again after a change of side or product: isBuy picks the buy side
        /// (false keeps the side), the price of the side is taken from the scrip's best price
        /// unless a price is typed; isModify keeps the typed price as it is.
        /// </summary>
        public void DealOrder(bool isModify, bool isBuy)
        {
            if (isBuy)
                IsBuy = true;
            if (isModify || CurrentScrip == null || !string.IsNullOrEmpty(Price))
                return;
            double best = IsBuy ? CurrentScrip.AskPrice1 : CurrentScrip.BidPrice1;
            if (best > 0)
                Price = best.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The quantity of the order being modified (0 for a new order).
        /// </summary>
        public long ModifyOrderQty => CurrentObItem?.Quantity ?? 0;

        /// <summary>
        /// A scrip was picked in the symbol box: it fills the form.
        /// </summary>
        public void OnScripSelected()
        {
            MarketWatchItem scrip = view?.dbSymbol.GetSelectedItem();
            if (scrip != null)
                FillOrderEntry(scrip, false);
        }

        /// <summary>
        /// An account was picked in the client box: the order is a client order.
        /// </summary>
        public void OnClientSelected()
        {
            if (!string.IsNullOrEmpty(view?.dbClient.__getSelectedViewId()))
                IsCli = true;
        }
    }
}
