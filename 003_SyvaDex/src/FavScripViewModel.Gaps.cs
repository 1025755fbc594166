using System.Windows.Media;

namespace SyvaDex
{
    public sealed partial class FavScripViewModel
    {
        private Brush _TrendBuyColor;
        private Brush _TrendSellColor;

        /// <summary>Colour of a rising price (taken from the market watch trend colours when the window opens).</summary>
        public Brush TrendBuyColor
        {
            get { return _TrendBuyColor; }
            set
            {
                if (Equals(_TrendBuyColor, value)) return;
                _TrendBuyColor = value;
                OnPropertyChanged(nameof(TrendBuyColor));
            }
        }

        /// <summary>
        /// Buy / sell button: places the quick order with the user's order preference of the
        /// scrip's exchange segment (none set: no order, as HandleBuySellOE does for a null
        /// preference).
        /// </summary>
        private void HandleBuySellOE(bool isBuy)
        {
            ExchPrefValues exchPreference = null;
            if (CurrentScrip != null && !string.IsNullOrEmpty(CurrentScrip.Exchange))
                NorenStores.userData.ExchPreference?.TryGetValue(CurrentScrip.Exchange, out exchPreference);
            HandleBuySellOE(isBuy, exchPreference);
        }

        /// <summary>Colour of a falling price.</summary>
        public Brush TrendSellColor
        {
            get { return _TrendSellColor; }
            set
            {
                if (Equals(_TrendSellColor, value)) return;
                _TrendSellColor = value;
                OnPropertyChanged(nameof(TrendSellColor));
            }
        }
    }
}
