/*
 * Loads orders from either of two books into one view model kept in a static store and reused by
 * every opening of this window. Each order is passed to the view model one at a time, and then the
 * price box takes keyboard focus.
 */
using DevExpress.Xpf.Editors;
using SyreVex;
using System.Collections.Generic;
using System.Windows.Input;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed partial class BluMultiModifyPrice : WindowBase
    {
        public BluMultiModifyPrice()
        {
            InitializeComponent();
            // The view model is created only when the store holds none, so a reopened window keeps
            // whatever state it already held.
            _ = NorenStores.bluMultiModifyPriceViewModel ??= new BluMultiModifyPriceViewModel();
            NorenStores.bluMultiModifyPriceViewModel.SetWIndow(this);
            DataContext = NorenStores.bluMultiModifyPriceViewModel;
            LayoutManager.Register("R006", PositionGrid);
            LayoutManager.Register("R005", BluGrid);
        }

        public override void OnShowWindow(params object[] p)
        {
            base.OnShowWindow(p);
            // With no parameters the method returns before the focus steps, so the price box is
            // not focused.
            if (p == null || (p != null && p.Length == 0)) return;

            if (p[0] is List<BluBookItem> bluBookOrders)
            {
                // setIsModifyBluBook records which book the orders came from. The instrument is taken
                // from the first order, so an empty list throws here.
                NorenStores.bluMultiModifyPriceViewModel.setIsModifyBluBook(true);
                NorenStores.bluMultiModifyPriceViewModel.setCurrwntScrip(bluBookOrders[0].ScripInfo);
                foreach (BluBookItem b in bluBookOrders) NorenStores.bluMultiModifyPriceViewModel.modifyBluBookItemBluValidated(b);
            }
            else if (p[0] is List<LineBookItem?> lienBookOrders)
            {
                NorenStores.bluMultiModifyPriceViewModel.setIsModifyBluBook(false);
                // An empty list throws here as well; a null first entry passes a null scrip, and
                // null entries are skipped below.
                NorenStores.bluMultiModifyPriceViewModel.setCurrwntScrip(lienBookOrders[0]?.ScripInfo);
                foreach (LineBookItem? b in lienBookOrders) if (b != null) NorenStores.bluMultiModifyPriceViewModel.modifyLineBookItemBluValidated(b);
            }

            FocusManager.SetFocusedElement(this, txtPrice);
            Keyboard.Focus(txtPrice);
            // With the text selected, the first keystroke replaces the current price.
            txtPrice.SelectAll();
        }
    }
}
