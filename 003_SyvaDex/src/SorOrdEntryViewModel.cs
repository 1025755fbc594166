/*
 * Holds the smart order routing form's exchange, price, trigger price and margin switch as
 * properties raised through SetProperty, and keeps the form passed to SetSorOrderEntry so that the
 * Enter handler of its scrip search can read the picked scrip.
 */
namespace SyvaDex
{
    /// <summary>
    /// The smart order routing form (SorOrderEntry) inside the order entry window.
    /// </summary>
    public sealed partial class SorOrdEntryViewModel : OrderEntryWindowViewModel
    {
        /// <summary>
        /// Stays null until SetSorOrderEntry runs; until then ScripSearchBox_KeyUpEvent returns
        /// without doing anything.
        /// </summary>
        private SorOrderEntry view;

        private string _Exchange;
        public string Exchange { get => _Exchange; set => SetProperty(ref _Exchange, value); }

        private string _Price;
        public string Price { get => _Price; set => SetProperty(ref _Price, value); }

        private string _TriggerPrice;
        public string TriggerPrice { get => _TriggerPrice; set => SetProperty(ref _TriggerPrice, value); }

        private bool _OrderMarginEnabled = true;
        public bool OrderMarginEnabled { get => _OrderMarginEnabled; set => SetProperty(ref _OrderMarginEnabled, value); }

        public void SetSorOrderEntry(SorOrderEntry sorOrderEntry)
        {
            view = sorOrderEntry;
        }
    }
}
