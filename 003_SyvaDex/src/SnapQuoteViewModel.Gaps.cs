using System.Windows.Media;

namespace SyvaDex
{
    public sealed partial class SnapQuoteViewModel
    {
        /// <summary>
        /// The position reply for the quotes came; without any position for the scrip the status
        /// bar's position values are cleared.
        /// </summary>
        public void Handle_PosNetInfo(bool receivedAny)
        {
            if (receivedAny)
                return;
            posItem_curr = null;
            StatusBarNetQty = StatusBarBAtp = StatusBarSAtp = string.Empty;
            StatusBarNetVal = StatusBarBookedPNL = StatusBarUnrealizedMToM = string.Empty;
        }

        /// <summary>
        /// Switches the window's depth trading mode (its mode toggle) off (true) or on (false).
        /// </summary>
        public void DDOMSwitch(bool turnOff)
        {
            if (CurrentInstance?.tglMode != null)
                CurrentInstance.tglMode.IsChecked = !turnOff;
        }

        private Brush _TrendBuyColor;
        private Brush _TrendSellColor;

        /// <summary>Colour of a rising price; set from the market watch trend colours when the view model is made.</summary>
        public Brush TrendBuyColor
        {
            get { return _TrendBuyColor; }
            set
            {
                if (object.Equals(_TrendBuyColor, value))
                    return;
                _TrendBuyColor = value;
                OnPropertyChanged(nameof(TrendBuyColor));
            }
        }

        /// <summary>Colour of a falling price.</summary>
        public Brush TrendSellColor
        {
            get { return _TrendSellColor; }
            set
            {
                if (object.Equals(_TrendSellColor, value))
                    return;
                _TrendSellColor = value;
                OnPropertyChanged(nameof(TrendSellColor));
            }
        }
    }
}
