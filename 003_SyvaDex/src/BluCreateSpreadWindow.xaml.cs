/*
 * Drives a WPF window for building a spread order, bound to one view model kept in NorenStores
 * that the first window creates and every later window reuses and rebinds with SetWindow. Control
 * events for exchange, side, order type, grid keys, row double-clicks and the multiline checkbox
 * are forwarded to that view model. The scrip search box adds legs through a callback, and a
 * client pick sets the account. When the container opens the window, BeforeInvokeWindow may hand
 * some baskets to a four-leg window instead, and OnShowWindow resets the form and seeds it from
 * the caller's item or from the selected market watch row.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using SyreVex;

using SyvaDex.CustomControls;
using SyvaDex.UFT_Stores;
using DevExpress.Xpf.Core;



namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for BluCreateSpreadWindow.xaml
    /// </summary>
    public sealed partial class BluCreateSpreadWindow : WindowBase
    {
        /// <summary>
        /// Holds the same object as NorenStores.bluSpreadViewModel once the constructor finishes,
        /// so the handlers below use either reference for the same state.
        /// </summary>
        public BluSpreadViewModel SpreadViewModel;
        public BluCreateSpreadWindow()
        {
            InitializeComponent();
            // Lazy creation means only the first window builds the view model, and SetWindow then
            // points the shared instance at whichever window was built most recently.
            if (NorenStores.bluSpreadViewModel == null)
                NorenStores.bluSpreadViewModel = new BluSpreadViewModel();
            NorenStores.bluSpreadViewModel.SetWindow(this);
            SpreadViewModel = NorenStores.bluSpreadViewModel;
            DataContext = SpreadViewModel;

            txtSpreadQty.Focus();
            scripSearchBox.SetOkName(NorenStores.scripsDb);
            // Scrips picked in the search box reach the view model through AddSearchBoxLeg rather
            // than through data binding.
            scripSearchBox.Callback(NorenStores.bluSpreadViewModel.AddSearchBoxLeg);

            clientSearch.SetOkName(NorenStores.clientsDb);
            clientSearch.RegisterValueChangedAction(OnClientSelected);
        }
        public static string RoleKey
        {
            get
            {
                return "BLUCREATESPREADWINDOW";
            }
        }

        /// <summary>
        /// Passes the selected client id together with the view model's current exchange, with null
        /// as the third argument.
        /// </summary>
        void OnClientSelected()
        {
            string ins = clientSearch.__getSelectedViewId();
            SpreadViewModel.SetAccount(SpreadViewModel.Exchange, ins, null);
        }

        #region Event

        void OnExchangeSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string ExchSeg = string.Empty;

            // Ignores selection changes raised before the combo box has loaded; the sender is
            // assumed to be a ComboBox.
            if ((sender as ComboBox).IsLoaded == false)
                return;
            if (cmbExch.SelectedItem == null)
                return;

            ExchSeg = cmbExch.SelectedItem.ToString();
            // Switches the scrip search to the "OPTIDX" key, turns off EnableAny, resets the watch
            // scrip and only then applies the new exchange segment filter.
            scripSearchBox.SetSearchKey("OPTIDX");
            scripSearchBox.EnableAny(false);
            scripSearchBox.ResetWatchScrip();
            scripSearchBox.SetExchangeFilter(ExchSeg);

        }

        void OnInstypeSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmbInstype.SelectedItem == null)
                return;
            // The other leg always takes the opposite side: "BUY" gives Sell, and any other text
            // gives Buy.
            if (cmbInstype.SelectedItem.ToString() == "BUY")
            {
                NorenStores.bluSpreadViewModel.SetOtherLegSide(UFTConstants.xf.Sell);
            }
            else
            {
                NorenStores.bluSpreadViewModel.SetOtherLegSide(UFTConstants.xf.Buy);
            }
        }
        void OnOrderTypeSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string val = string.Empty;
            if (cmbOrderType.SelectedItem == null)
                return;

            // "LMT" enables price entry, "MKT" disables it, and both mark the order as regular;
            // any other value marks it non-regular and leaves txtPrice enabled or disabled as it
            // was. Every non-null selection resets Price to "0.00".
            val = cmbOrderType.SelectedItem.ToString();
            if (val == "LMT")
            {
                txtPrice.IsEnabled = true;
                SpreadViewModel.SetRegularOrder(true);

            }
            else if (val == "MKT")
            {
                txtPrice.IsEnabled = false;
                SpreadViewModel.SetRegularOrder(true);
            }
            else
            {
                SpreadViewModel.SetRegularOrder(false);
            }
            NorenStores.bluSpreadViewModel.Price = "0.00";

        }
        void OnGridPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only the Delete key is acted on; e.Handled is not set, so the key also continues to
            // the grid.
            if (e.Key == Key.Delete)
            {
                NorenStores.bluSpreadViewModel.RemoveSelectedLeg();
            }

        }
        #endregion

        void OnRowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            // Double-clicking a row asks the view model to show the currently selected leg.
            NorenStores.bluSpreadViewModel.ShowSelectedLeg();
        }

        #region Plugin Method
        #region Before Invoke
        /// <summary>
        /// This method is called before showing window if it is already not open
        /// </summary>
        /// <param name="_objValue">value send by caller</param>
        /// <returns>return false to stop container from default container visibility, return true to show default container behaviour</returns>
        public override bool BeforeInvokeWindow(object[] _objValue)
        {
            // Redirection needs at least three arguments with the third converting to true; only
            // then is a BluBookItem whose strCspBsktId equals FOUR_LEG_FUT_CSP sent to the
            // four-leg strategy window, and every other case gets the base behaviour.
            if (_objValue != null && _objValue.Length > 2 && GeneralConvertor.GetBoolValue(_objValue[2].ToString()) == true)
            {
                BluBookItem _objBook = _objValue[0] as BluBookItem;
                if (_objBook != null && _objBook.strCspBsktId == AppConstants.FOUR_LEG_FUT_CSP)
                {
                    NorenStores.uft_GCommands.OpenWindow(WindowRoleKeyConstants.FOUR_LEG_CREATE_STRATEGY_WINDOW, _objBook);
                    return false; // to prevent default container visibility
                }
            }
            return base.BeforeInvokeWindow(_objValue);
        }
        #endregion
        #region OnShow Window
        /// <summary>
        /// This method is called when container shows (it is called after base.OnShowWindow() method)
        /// </summary>
        /// <param name="_objValue">value send by caller</param>
        public override void OnShowWindow(object[] _objValue)
        {
            // Stays false unless a third argument is present and parses as true.
            bool isWpMode = false;
            base.OnShowWindow(_objValue);

            // With no arguments the selected market watch row seeds the form: an "XX" option type
            // adds it as a buy leg, anything else calls SetSide(true). With no selection the form
            // is not reset at all.
            if (_objValue == null || (_objValue != null && _objValue.Length == 0))
            {
                MarketWatchItem objItem = UFT_Helper.GetSelMwItem(false);
                if (objItem != null)
                {
                    NorenStores.bluSpreadViewModel.ResetForm(true);
                    if (objItem.ScripInfo.OptionType == "XX")
                        NorenStores.bluSpreadViewModel.AddLeg(objItem, true);
                    else
                        NorenStores.bluSpreadViewModel.SetSide(true);
                }
            }
            else if (_objValue.Length > 0)
            {
                object _objItem = _objValue[0];
                // Callers that pass items must supply at least two elements, the second a string
                // that Boolean.Parse accepts ("true" or "false", case-insensitive); otherwise this
                // line throws.
                bool Buy = Boolean.Parse(_objValue[1].ToString());
                BluBookItem objBasketItem = null;

                if (_objValue != null && _objValue.Length > 2 && _objValue[2] != null)
                {
                    // The third element is read as a flag that only changes the BluBookItem
                    // branch, where it selects ResetForm(false) and LoadBasketForModify instead of ResetForm(true).
                    isWpMode = bool.Parse(_objValue[2].ToString());
                }

                // A market watch item becomes a leg on the requested side only for option type
                // "XX"; otherwise SetSide(true) is used whatever Buy says.
                if (_objItem is MarketWatchItem)
                {
                    MarketWatchItem objMktItem = _objItem as MarketWatchItem;
                    NorenStores.bluSpreadViewModel.ResetForm(true);
                    if (objMktItem != null && objMktItem.ScripInfo.OptionType == "XX")
                        NorenStores.bluSpreadViewModel.AddLeg(objMktItem, Buy);
                    else
                        NorenStores.bluSpreadViewModel.SetSide(true); //spread tab
                }
                else if (_objItem is BluBookItem) // Basket book widget
                {
                    var objBluBook = _objItem as BluBookItem;
                  
                    if (isWpMode)
                    {
                        NorenStores.bluSpreadViewModel.ResetForm(false);
                        NorenStores.bluSpreadViewModel.LoadBasketForModify(objBluBook, Buy);
                    }
                    else
                    {
                        NorenStores.bluSpreadViewModel.ResetForm(true);
                        // A null ScripInfo at either level fails the "XX" test, so such items take
                        // the SetSide path with the requested side.
                        if (objBluBook?.ScripInfo?.ScripInfo?.OptionType == "XX")
                            NorenStores.bluSpreadViewModel.FillFromBasket(objBluBook, Buy);
                        else
                            NorenStores.bluSpreadViewModel.SetSide(Buy == true ? UFTConstants.xf.Buy : UFTConstants.xf.Sell);
                    }

                }
                else
                {
                    // Line book and live position rows are matched by runtime type on the first
                    // argument.
                    if (_objValue[0] is LineBookItem) //line book widget
                    {
                        LineBookItem LineItem = _objValue[0] as LineBookItem;
                        if (LineItem != null)
                        {
                            NorenStores.bluSpreadViewModel.ResetForm(true);

                            // Line book items carry only a basket order id, so the basket is
                            // looked up first; when no basket is found, SetSide is called with the
                            // side from the second argument.
                            objBasketItem = NorenStores.bluStore.GetBluBkLines(LineItem.BasketOrdId);
                            if (objBasketItem != null && objBasketItem.ScripInfo.ScripInfo.OptionType == "XX")
                                NorenStores.bluSpreadViewModel.FillFromBasket(objBasketItem, Buy);
                            else
                                NorenStores.bluSpreadViewModel.SetSide(Buy == true ? UFTConstants.xf.Buy : UFTConstants.xf.Sell);
                        }
                    }
                    else if (_objValue[0] is BluSubLineItem) // live pos widget
                    {
                        BluSubLineItem subbluItem = _objValue[0] as BluSubLineItem;
                        if (subbluItem != null)
                        {
                            // Live position rows resolve their basket the same way, but ResetForm is not
                            // called on this path.
                            objBasketItem = NorenStores.bluStore.GetBluBkLines(subbluItem.BasketOrdId);
                            if (objBasketItem != null && objBasketItem.ScripInfo.ScripInfo.OptionType == "XX")
                                NorenStores.bluSpreadViewModel.FillFromBasket(objBasketItem, Buy);
                            else
                                NorenStores.bluSpreadViewModel.SetSide(Buy == true ? UFTConstants.xf.Buy : UFTConstants.xf.Sell);
                        }
                    }
                    else
                    {
                        // Any other first-argument type ignores the argument and falls back to the
                        // market watch selection, as the empty case does, except that the form is
                        // reset even when nothing is selected.
                        var objItems = UFT_Helper.GetSelMwItem(false);
                        NorenStores.bluSpreadViewModel.ResetForm(true);
                        if (objItems != null && objItems.ScripInfo.OptionType == "XX")
                            NorenStores.bluSpreadViewModel.AddLeg(objItems, true);
                        else
                            NorenStores.bluSpreadViewModel.SetSide(true);
                    }

                }

            }

            // Runs after every branch so focus lands on the price or quantity box.
            DataValidator.FocusPriceOrQtyForModify(txtPrice, txtSpreadQty, this);
        }

        #endregion


        /// <summary>
        /// The null guard covers checkbox events raised during InitializeComponent, before the
        /// constructor assigns SpreadViewModel.
        /// </summary>
        void OnMultilineChecked(object sender, RoutedEventArgs e)
        {
            if (SpreadViewModel == null)
            {
                return;
            }
            SpreadViewModel.IsMultilineEnabled = true;
        }

        void OnMultilineUnchecked(object sender, RoutedEventArgs e)
        {
            if (SpreadViewModel == null)
            {
                return;
            }
            // Unchecking also clears CheckMultiline, while checking does not set it, so the user
            // must opt in again.
            SpreadViewModel.IsMultilineEnabled = false;
            SpreadViewModel.CheckMultiline = false;
        }
        #endregion

        /// <summary>
        /// Any press that is not a right-button press starts a window drag; DragMove throws when
        /// the left button is not down, for example on a middle click, and the empty catch swallows
        /// that exception.
        /// </summary>
        void OnWindowMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.RightButton != MouseButtonState.Pressed)
            {
                try
                {
                    this.DragMove();
                }
                catch { }
            }
        }

    }
}
