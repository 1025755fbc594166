using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// View model of the open-orders panel of the CNT order book: the row selected in its grid.
    /// </summary>
    public sealed class CNTOpenOrdBookViewModel : BaseWinViewModel
    {
        private CNTOpenOrdBook view;

        private OrderBookItem _SelectedItem;
        public OrderBookItem SelectedItem { get => _SelectedItem; set => SetProperty(ref _SelectedItem, value); }

        public void SetView(CNTOpenOrdBook panel)
        {
            view = panel;
        }
    }
}
