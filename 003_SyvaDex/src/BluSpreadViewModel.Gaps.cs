using System.Collections.ObjectModel;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// The members BluCreateSpreadWindow calls: the form of a spread basket (its legs, the scrip and
    /// side being entered, account, price, the modify mode of an existing basket). The members keep
    /// the window's names, as BluCreateBasketViewModel keeps its own.
    /// </summary>
    public sealed partial class BluSpreadViewModel
    {
        private BluCreateSpreadWindow _window;

        private MarketWatchItem _CurrentScrip;
        public MarketWatchItem CurrentScrip { get => _CurrentScrip; set => SetProperty(ref _CurrentScrip, value); }

        private string _Exchange;
        public string Exchange { get => _Exchange; set => SetProperty(ref _Exchange, value); }

        private string _AccountId = string.Empty;
        public string AccountId { get => _AccountId; set => SetProperty(ref _AccountId, value); }

        private string _SelectedTargetSubId;
        public string SelectedTargetSubId { get => _SelectedTargetSubId; set => SetProperty(ref _SelectedTargetSubId, value); }

        private string _Price = "0.00";
        public string Price { get => _Price; set => SetProperty(ref _Price, value); }

        private string _Qty = string.Empty;
        public string Qty { get => _Qty; set => SetProperty(ref _Qty, value); }

        private bool _IsBuy = true;
        public bool IsBuy { get => _IsBuy; set => SetProperty(ref _IsBuy, value); }

        /// <summary>Side of the spread's other leg (the instrument-type choice sets it opposite to its own).</summary>
        private bool _IsOtherLegBuy;
        public bool IsOtherLegBuy { get => _IsOtherLegBuy; set => SetProperty(ref _IsOtherLegBuy, value); }

        /// <summary>Set for a limit or market order, the types whose price box the window manages.</summary>
        private bool _IsRegularOrder = true;
        public bool IsRegularOrder { get => _IsRegularOrder; set => SetProperty(ref _IsRegularOrder, value); }

        /// <summary>True when the form is filled for a new spread, false while an existing basket is modified.</summary>
        private bool _IsRevise = true;
        public bool IsRevise { get => _IsRevise; set => SetProperty(ref _IsRevise, value); }

        private BluBookItem _ModifyBasket;
        public BluBookItem ModifyBasket { get => _ModifyBasket; set => SetProperty(ref _ModifyBasket, value); }

        private bool _IsMultilineEnabled;
        public bool IsMultilineEnabled { get => _IsMultilineEnabled; set => SetProperty(ref _IsMultilineEnabled, value); }

        private bool _CheckMultiline;
        public bool CheckMultiline { get => _CheckMultiline; set => SetProperty(ref _CheckMultiline, value); }

        /// <summary>The legs of the spread (one scrip each), as the legs grid lists them.</summary>
        public ObservableCollection<MarketWatchItem> Legs { get; } = new ObservableCollection<MarketWatchItem>();

        private MarketWatchItem _SelectedLeg;
        public MarketWatchItem SelectedLeg { get => _SelectedLeg; set => SetProperty(ref _SelectedLeg, value); }

        public void SetWindow(BluCreateSpreadWindow window)
        {
            _window = window;
        }

        /// <summary>The scrip the search box settled on becomes a leg of the spread.</summary>
        public void AddSearchBoxLeg()
        {
            MarketWatchItem scrip = _window?.scripSearchBox.GetSelectedItem();
            if (scrip != null)
                AddLeg(scrip, IsBuy);
        }

        /// <summary>The account chosen; a given sub id replaces the selected one, an empty exchange keeps the current one.</summary>
        public void SetAccount(string exchange, string clientCode, string targetSubId)
        {
            if (!string.IsNullOrEmpty(exchange))
                Exchange = exchange;
            AccountId = clientCode ?? string.Empty;
            if (targetSubId != null)
                SelectedTargetSubId = targetSubId;
        }

        public void SetOtherLegSide(UFTConstants.xf otherLegSide)
        {
            IsOtherLegBuy = otherLegSide != UFTConstants.xf.Sell;
        }

        /// <summary>A scrip (on its side) becomes the form's scrip and, once, a leg of the spread.</summary>
        public void AddLeg(MarketWatchItem scrip, bool isBuy)
        {
            CurrentScrip = scrip;
            IsBuy = isBuy;
            if (scrip == null)
                return;
            Exchange = scrip.Exchange;
            if (!Legs.Contains(scrip))
                Legs.Add(scrip);
        }

        /// <summary>An existing spread basket is modified: the form takes the basket as it stands (its own side kept).</summary>
        public void LoadBasketForModify(BluBookItem basket, bool isBuy)
        {
            ModifyBasket = basket;
            IsRevise = false;
            FillFromBasket(basket, isBuy);
        }

        /// <summary>The form is filled from a basket: its scrip as a leg, its account, quantity still to fill and price.</summary>
        public void FillFromBasket(BluBookItem basket, bool isBuy)
        {
            if (basket == null)
                return;
            AddLeg(basket.ScripInfo, isBuy);
            AccountId = basket.AccId;
            Qty = basket.Qtytofill.ToString();
            Price = string.IsNullOrEmpty(basket.SoftLimitPrice) ? basket.PriceTofill.ToString() : basket.SoftLimitPrice;
        }

        /// <summary>The selected leg is taken off the spread (the grid's Delete key).</summary>
        public void RemoveSelectedLeg()
        {
            if (SelectedLeg == null)
                return;
            if (ReferenceEquals(CurrentScrip, SelectedLeg))
                CurrentScrip = null;
            Legs.Remove(SelectedLeg);
            SelectedLeg = null;
        }

        /// <summary>The form keeps no scrip; only the side is given.</summary>
        public void SetSide(bool isBuy)
        {
            IsBuy = isBuy;
        }

        public void SetSide(UFTConstants.xf side)
        {
            IsBuy = side != UFTConstants.xf.Sell;
        }

        /// <summary>The double-clicked leg is brought back into the form.</summary>
        public void ShowSelectedLeg()
        {
            if (SelectedLeg != null)
                CurrentScrip = SelectedLeg;
        }

        public void SetRegularOrder(bool isRegularOrder)
        {
            IsRegularOrder = isRegularOrder;
        }

        /// <summary>Resets the form before it is filled again: no legs, scrip or quantity, price 0, buy side.</summary>
        public void ResetForm(bool isRevise)
        {
            IsRevise = isRevise;
            ModifyBasket = null;
            Legs.Clear();
            SelectedLeg = null;
            CurrentScrip = null;
            Qty = string.Empty;
            Price = "0.00";
            IsBuy = true;
            EnableCreateBasketBtn = true;
        }
    }
}
