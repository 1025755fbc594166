using System.Windows.Media;

namespace SyvaDex
{
    public sealed partial class SnapQuoteViewModel
    {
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
