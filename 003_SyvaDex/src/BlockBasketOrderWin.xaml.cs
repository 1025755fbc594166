/*
 * Backs a block basket order window whose state lives in one view model held in NorenStores and
 * shared by every instance of the window. The constructor creates that view model only if none
 * exists, binds it, lets it configure the window, and wires the client search box and the account
 * picker to it. Before the window opens, BeforeInvokeWindow checks the first argument and refuses
 * market-watch items that are not on an equity exchange. OnShowWindow then resets the basket and
 * loads it either from the view model's page load or from that argument. Grid handlers map F1/F2
 * to buy/sell and toggle row check states.
 */
using MilaBex;
using SyreVex;
using System.Windows;
using System.Windows.Input;
using static MilaBex.NorenConstants;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for BlockBasketOrderWin.xaml
    /// </summary>
    public sealed partial class BlockBasketOrderWin : WindowBase
    {   
        /// <summary>
        /// Because the view model is created only when NorenStores has none, a reopened window sees
        /// the checked accounts and entries left by the previous one.
        /// </summary>
        public BlockBasketOrderWin()
        {
            InitializeComponent();

            new UTF_Helper.WindowResizer(this, MainGrid);

            /* Derive if the page has a View Model. init that first and bind it*/
            if (NorenStores.blockBasketOrderViewModel == null)
                NorenStores.blockBasketOrderViewModel = new BlockBasketOrderViewModel();
                
            // DataContext is set before initOrdWin so bindings resolve against the shared view model
            // the page load configures.
            DataContext = NorenStores.blockBasketOrderViewModel;
            // initOrdWin gets this window, so the view model can reach its controls once
            // DataContext is set.
            NorenStores.blockBasketOrderViewModel.initOrdWin(this);
            clientSearchBox.SetOkName(NorenStores.clientsDb);
            // Changing the selected client calls back into the shared view model to show that
            // customer's order details.
            clientSearchBox.RegisterValueChangedAction(NorenStores.blockBasketOrderViewModel.ShowCustomerOrderDetails);

            // The picker's candidates come from the client database, and its checked items are the
            // view model's CheckedAccounts collection.
            cboSymbol.SetCandidates(NorenStores.clientsDb.Get_AccountInfoWith_NFC(false));
            cboSymbol.SetCheckedItems(NorenStores.blockBasketOrderViewModel.CheckedAccounts);
            // Passes eleven visibility flags, one per picker column, in positional order.
            cboSymbol.SetColumnsVisibility(true, false, false, false, true, false, false, false, false, true, true);

            // Sets display order by column key, so Expiry shows first, then InstrumentName, Unique
            // Key and ISIN.
            cboSymbol.ColumnMap["ISIN"].VisibleIndex = 3;
            cboSymbol.ColumnMap["Unique Key"].VisibleIndex = 2;
            cboSymbol.ColumnMap["InstrumentName"].VisibleIndex = 1;
            cboSymbol.ColumnMap["Expiry"].VisibleIndex = 0;

            txtSearch.Text = "iTEAM";

            // The handler is attached in code, so each market selection rebuilds the picker's
            // bookmarks.
            cmbMkt.SelectionChanged += SelectionChanged;

            txtPrice.Focus();
        }
        public static string RoleKey { get; } = nameof(BlockBasketOrderWin);

        public override void OnShowWindow(params object[] values)
        {
            base.OnShowWindow(values);
            // The basket view is reset every time the window is shown, before any account or scrip
            // data is loaded.
            NorenStores.blockBasketOrderViewModel.InitBlockBasketView(true);
            // When that config flag is true, the view model loads itself and any passed value is
            // ignored; otherwise the first argument, if any, seeds the basket.
            if(UFTConfig.IsAccBlebdedToMgr == true)
            {
                NorenStores.blockBasketOrderViewModel.PageLoad();
            }
            else if (values != null && values.Length > 0)
            {
                NorenStores.blockBasketOrderViewModel.InitBlockBasketView(values[0]);
            }
            // Clears the special-order choice on each show, so it does not carry over from an
            // earlier use.
            cboSpecialOrders.SelectedIndex = -1;

            if (NorenStores.blockBasketOrderViewModel != null)
                NorenStores.blockBasketOrderViewModel.IsBasketMarginVisible = NorenStores.userData.IsBasketMarginVisible;
        }

        private void cmbPriceType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmbPriceType.SelectedItem == null)
                return;

            // Matches on the item's string form, so only an item whose text is exactly "MKT PROT"
            // enables the price box.
            if (cmbPriceType.SelectedItem.ToString() == "MKT PROT")        
            {
                txtPrice.IsEnabled = true;
                NorenStores.blockBasketOrderViewModel.mktProtPerc = "";
            }
            else
                NorenStores.blockBasketOrderViewModel.mktProtPerc = "";

            // Price and trigger price are cleared on every price-type change, so a value typed for
            // the old type is not sent with the new one.
            NorenStores.blockBasketOrderViewModel.TriggerPrice = "";
            NorenStores.blockBasketOrderViewModel.Price = "";
        }

        private void GenericGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // Picks the entry in TransTypes equal to "BUY" (F1) or "SELL" (F2) rather than a new
            // string.
            if (e.Key == Key.F1)
                NorenStores.blockBasketOrderViewModel.SelectedTransType = NorenStores.blockBasketOrderViewModel.TransTypes.Find(x => x == "BUY");
            if (e.Key == Key.F2)
                NorenStores.blockBasketOrderViewModel.SelectedTransType = NorenStores.blockBasketOrderViewModel.TransTypes.Find(x => x == "SELL");
        }

        private void MarkAccGrid_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            NorenStores.blockBasketOrderViewModel.ToggleCheckStateForBasketItem();
        }

        private void MarkAccGrid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Relies on the sender being a UFT_DataGrid whose View is a TableView.
            var tv = (sender as UFT_DataGrid).View as TableView;
            var hitInfo = tv.CalcHitInfo(e.OriginalSource as DependencyObject);
            // Only clicks that land on a row cell are handled; headers and empty space are
            // ignored.
            if (hitInfo.HitTest == TableViewHitTest.RowCell)
            {
                // Only a click in the first visible column, the checkbox column, toggles the
                // clicked row's check state.
                if (hitInfo.Column.ActualVisibleIndex == 0)
                {
                    // The row object must be a BasketItemData for its check state to flip.
                    if ((sender as UFT_DataGrid).GetRow(hitInfo.RowHandle) is BasketItemData item)
                        item.CheckState = !item.CheckState;
                }
            }

        }

        private void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string bookMarkType = string.Empty;

            if (cmbMkt.SelectedItem == null)
                return;

            bookMarkType = cmbMkt.SelectedItem.ToString();

            cboSymbol.InitBookMarks(bookMarkType);

            // The "MarketSegment" choice gets a fixed caption. Any other choice gets its text plus
            // "BSKT", e.g. "ABC" becomes "ABCBSKT".
            if (bookMarkType == "MarketSegment")
            {
                cboSymbol.BookMarkCaption("I-TEAM NSE Basket");
                return;
            }

            cboSymbol.BookMarkCaption($"{bookMarkType}BSKT");
        }

        private void _OpenPlacedOrders(object sender, RoutedEventArgs e)
        {
            NorenStores.blockBasketOrderViewModel?.OpenPlacedOrders();
        }

        /// <summary>
        /// Returning false stops the window from opening; otherwise the base class decides.
        /// </summary>
        public override bool BeforeInvokeWindow(params object[] values)
        {
            if (values != null && values.Length > 0)
            {
                // A null first argument is replaced in the array itself with a blank market-watch
                // scrip.
                if (values[0] == null)
                    values[0] = UFT_Stores.MarketWatchStore.GetBlankMarketWatchScrip();

                // The exchange check runs only when the first argument is a MarketWatchItem; other
                // argument types go straight to the base check.
                if (values[0] is UFT_Stores.MarketWatchItem mwi)
                    if (!ExchangePref.IsEqtInteropExch(mwi?.Exchange))
                    {
                        UFT_Helper.ShowMessageBox(null, "I-TEAM Basket", $"Sorry, Only Equity Exchange Supported, \n Current Exchange: {mwi?.Exchange}", iconType: IconType.Error);
                        return false;
                    }
            }
            return base.BeforeInvokeWindow(values);
        }
    }
}
