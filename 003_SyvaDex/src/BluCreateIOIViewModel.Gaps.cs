using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed partial class BluCreateIOIViewModel
    {
        /// <summary>
        /// The window the form is shown in.
        /// </summary>
        public BluCreateIOIWindow View { get; private set; }

        /// <summary>
        /// Attaches the window the form is shown in.
        /// </summary>
        public void Init(BluCreateIOIWindow window)
        {
            View = window;
        }

        /// <summary>
        /// Opens the form without a scrip, on the given side.
        /// </summary>
        public void Init(bool isBuy)
        {
            Init((MarketWatchItem)null, isBuy);
        }

        /// <summary>
        /// Opens the form without a scrip, on the side given as buy or sell.
        /// </summary>
        public void Init(UFTConstants.xf side)
        {
            Init(side != UFTConstants.xf.Sell);
        }

        /// <summary>
        /// The user settled on a scrip in the symbol search: it becomes the form's scrip.
        /// </summary>
        public void OnSymbolChangeByUser()
        {
            MarketWatchItem scrip = View?.UcSearchSymbol.GetSelectedItem();
            if (scrip != null)
                CurrentScrip = scrip;
        }
    }
}
