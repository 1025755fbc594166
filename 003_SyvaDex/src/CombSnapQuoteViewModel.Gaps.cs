using System.Windows.Media;

namespace SyvaDex
{
    public sealed partial class CombSnapQuoteViewModel
    {
        /// <summary>Colours of a rising and a falling price; set from the market watch trend colours when the view model is made.</summary>
        public Brush TrendBuyColor { get; set; }
        public Brush TrendSellColor { get; set; }
    }
}
