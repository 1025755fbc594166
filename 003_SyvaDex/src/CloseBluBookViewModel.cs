using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// View model of the closed-BLU panel of the BLU book: the row selected in its grid.
    /// </summary>
    public sealed partial class CloseBluBookViewModel : BaseWinViewModel
    {
        private CloseBluBook view;

        /// <summary>The cancelled baskets of the BLU store, shown in the panel's grid.</summary>
        public DevExpress.Xpf.Core.ObservableCollectionCore<BluBookItem> CancelledBasketList => NorenStores.bluStore.CancelledBasketItems;

        private BluBookItem _SelectedItem;
        public BluBookItem SelectedItem { get => _SelectedItem; set => SetProperty(ref _SelectedItem, value); }

        public void Set_Events(CloseBluBook panel)
        {
            view = panel;
        }
    }
}
