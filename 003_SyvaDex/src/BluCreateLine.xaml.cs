/*
 * Code-behind for a window that edits a shared line view model. It loads the model from a book or
 * basket item passed at show time and adjusts the price box as the product or price type changes.
 * The constructor creates the view model in NorenStores only when absent, binds it, and wires
 * symbol and client search, sending symbol picks to RefreshCurrentScrip. OnShowWindow calls
 * AddItemsToBasket(true), then picks an OnReLoginCallBack overload by the runtime type of its
 * first parameter. CmbxProduct_SelectionChanged sets the price box's enabled and margin flags,
 * then either clears the price or asks the model to UpdateCurrentConditions.
 */
using SyreVex;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using SyvaDex.CustomControls;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for BluCreateLine.xaml
    /// </summary>
    public sealed partial class BluCreateLine : WindowBase
    {
        public BluCreateLine()
        {
            this.InitializeComponent();

            // Initialize the ViewModel
            if (NorenStores.bluCreateLineViewModel == null)
                NorenStores.bluCreateLineViewModel = new BluCreateLineViewModel();

            DataContext = NorenStores.bluCreateLineViewModel;
            // Here OnReLoginCallBack gets the window itself; the overloads used in OnShowWindow
            // take the item instead.
            NorenStores.bluCreateLineViewModel.OnReLoginCallBack(this);

            TxtSymbol.Focus();

            // Search Symbol
            UcSearchSymbol.SetOkName(NorenStores.scripsDb);
            UcSearchSymbol.Callback(NorenStores.bluCreateLineViewModel.RefreshCurrentScrip);
            UcSearchSymbol.ShowDefaultColumns();

            // Search Client
            UcSearchClient.SetOkName(NorenStores.clientsDb);
        }

        /// <summary>
        /// Row double-clicks in the DevExpress grid are forwarded to the model's
        /// OnMouseDoubleClickRun.
        /// </summary>
        private void GridView_MouseDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
        {
            NorenStores.bluCreateLineViewModel.OnMouseDoubleClickRun();
        }

        private void CmbxProduct_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string productType = string.Empty;
            if (CmbxProduct.SelectedItem == null)
                return;

            productType = CmbxProduct.SelectedItem.ToString();
            // The margin-price flag is cleared first unless the exchange is nse_fut. Only the BO
            // entry sets it back on, and SWING clears it whatever the exchange.
            if (NorenStores.bluCreateLineViewModel.Exchange != UFT_Strings.nse_fut)
                TxtPrice.IsMarginPriceChange = false;

            if (productType == UFT_Strings.ptypeLMT)
            {
                // In modify mode, if the user's EnabledSegSet holds this entry, choosing LMT
                // leaves the price box in its prior enabled state.
                if (!NorenStores.bluCreateLineViewModel.IsModifyMode || !NorenStores.userData.EnabledSegSet.Contains("ROLE_PLACEHOLDER"))
                    TxtPrice.IsEnabled = true;
            }
            else if (productType == UFT_Strings.ptypeMKT)
            {
                TxtPrice.IsEnabled = false;
            }
            else if (productType == UFT_Strings.ptypeSL_LMT)
            {
                TxtPrice.IsEnabled = true;
            }
            else if (productType == UFT_Strings.ptypeSL_MKT)
            {
                TxtPrice.IsEnabled = false;
            }
            else if (productType == UFT_Strings.prodBO)
            {
                TxtPrice.IsEnabled = true;
                TxtPrice.IsMarginPriceChange = true;
            }
            else if (productType == UFT_Strings.prodSWING)
            {
                TxtPrice.IsEnabled = false;
                TxtPrice.IsMarginPriceChange = false;
            }

            // With no soft limit price, or no current book item at all, MKT, SL_MKT and SWING
            // clear the price and return early. For example, SWING with a null SoftLimitPrice
            // skips UpdateCurrentConditions, while SWING with a soft limit price set still runs
            // it.
            if (string.IsNullOrEmpty(NorenStores.bluCreateLineViewModel.CurrentBluBookItem?.SoftLimitPrice))
            {
                if (productType == UFT_Strings.ptypeMKT || productType == UFT_Strings.ptypeSL_MKT || productType == UFT_Strings.prodSWING)
                {
                    NorenStores.bluCreateLineViewModel.Price = UFT_DataFormatter.IOINullString;
                    return;
                }
            }
            NorenStores.bluCreateLineViewModel.UpdateCurrentConditions();
        }

        public override void OnShowWindow(object[] parameters)
        {
            base.OnShowWindow(parameters);

            // With no parameters, nothing is loaded and no validations are attached.
            if (parameters == null || (parameters != null && parameters.Length == 0))
                return;
            else
            {
                dynamic selectedItem = parameters[0];
                bool isBuyWindow = bool.Parse(parameters[1].ToString());
                bool isAddOrder = false;
                string isWatchListAccept = null;
                // Parameters must hold at least three entries, since index 2 is read directly. A
                // fourth entry, when present, becomes isWatchListAccept as text.
                if (parameters[2] != null)
                    isAddOrder = bool.Parse(parameters[2].ToString());
                if (parameters.Length > 3)
                    isWatchListAccept = parameters[3].ToString();

                NorenStores.bluCreateLineViewModel.AddItemsToBasket(true);
                // A null item, or any type other than the three below, matches no case and leaves
                // the model as AddItemsToBasket left it.
                switch (selectedItem)
                {
                    case BluBookItem _item:
                        if (_item != null)
                            NorenStores.bluCreateLineViewModel.OnReLoginCallBack(_item, isWatchListAccept);
                        break;
                    case LineBookItem _item:
                        if (_item != null)
                        {
                            // A line book item loads only when opened as buy, with isAddOrder
                            // passed as false, or as an add-order. With both flags false it is
                            // ignored. In both loading cases, the direction comes from the item's
                            // TransType, not from isBuyWindow.
                            if (isBuyWindow)
                            {

                                bool isMpake = _item.TransType == UFT_Strings.transTypeBuy ? true : false;
                                NorenStores.bluCreateLineViewModel.OnReLoginCallBack(_item, isMpake, false);
                            }
                            else if (isAddOrder)
                            {

                                bool isMpake = _item.TransType == UFT_Strings.transTypeBuy ? true : false;
                                NorenStores.bluCreateLineViewModel.OnReLoginCallBack(_item, isMpake, isAddOrder);
                            }
                        }
                        break;
                    case BasketAcceptItemData _item:
                        if (_item != null)
                            NorenStores.bluCreateLineViewModel.OnReLoginCallBack(_item, isWatchListAccept);
                        break;
                }

                DataValidator.AddValidations(TxtPrice, TxtSymbol, this);
            }
        }
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Right presses are ignored, and a DragMove that throws because the left button is not
            // down is swallowed.
            if (e.RightButton == MouseButtonState.Pressed)
                return;

            try
            {
                DragMove();
            }
            catch { }
        }
    }
}
