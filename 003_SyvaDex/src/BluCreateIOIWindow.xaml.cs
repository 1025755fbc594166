/*
 * Code-behind for a window that fills a shared IOI view model from whatever item it is opened
 * with, and keeps a few input controls in step with combo-box choices. The constructor creates the
 * view model in NorenStores only if none exists, so each instance of the window reuses it; it then
 * binds the model as the DataContext and wires the symbol and client search controls. OnShowWindow
 * picks an Init overload from its parameters, then attaches price and symbol validation. The
 * selection handlers switch the price box on or off, clear the price, and forward buy/sell and
 * exchange choices to the search control and the basket view model.
 */
using SyreVex;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using SyvaDex.CustomControls;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for BluCreateIOIWindow.xaml
    /// </summary>
    public sealed partial class BluCreateIOIWindow : WindowBase
    {
        public BluCreateIOIWindow()
        {
            this.InitializeComponent();

            // Initialize the ViewModel
            if (NorenStores.bluCreateIOIViewModel == null)
                NorenStores.bluCreateIOIViewModel = new BluCreateIOIViewModel();

            // Init runs on every construction, including when the model was kept from an earlier
            // window, and gets this window before the model is bound as DataContext.
            NorenStores.bluCreateIOIViewModel.Init(this);
            DataContext = NorenStores.bluCreateIOIViewModel;

            TxtSymbol.Focus();

            // Search Symbol
            UcSearchSymbol.SetOkName(NorenStores.scripsDb);
            // Symbols the user picks in the search control are routed to the view model's
            // OnSymbolChangeByUser.
            UcSearchSymbol.Callback(NorenStores.bluCreateIOIViewModel.OnSymbolChangeByUser);
            UcSearchSymbol.InitExcList(new List<string> { UFT_Strings.nse });

            // Search Client
            UcSearchClient.SetOkName(NorenStores.clientsDb);
        }

        public static string RoleKey
        {
            get
            {
                return "ROLE_KEY_PLACEHOLDER";
            }
        }

        private void CmbxBuySell_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string transType = string.Empty;
            if (CmbxBuySell.SelectedItem == null)
                return;
            else
            {
                // The watched scrip is reset before the transaction type changes. A Buy selection
                // is sent as the buy feed flag; any other selection is sent as its own text.
                UcSearchSymbol.ResetWatchScrip();

                transType = CmbxBuySell.SelectedItem.ToString();
                if (transType == UFT_Strings.transTypeBuy)
                    UcSearchSymbol.SetTransType(UFT_Strings.xFEED_TYPE_BUY_FLAG);
                else
                    UcSearchSymbol.SetTransType(transType);

            }
        }

        private void CmbxNSEBSE_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (CmbxNSEBSE.SelectedItem == null)
                return;
            else
            {
                if (CmbxNSEBSE.SelectedItem.ToString() == UFT_Strings.nse_bse)
                {
                    NorenStores.bluCreateBasketViewModel.SetNSE_BSE_IsMobile(UFTConstants.xf.Sell);
                }
                else
                    NorenStores.bluCreateBasketViewModel.SetNSE_BSE_IsMobile(UFTConstants.xf.Buy);

            }
        }

        private void TxtValiditytype_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            NorenStores.bluCreateBasketViewModel.ResetValidityDayCount();
        }

        private void CmbPriceType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (CmbPriceType.SelectedItem == null)
                return;

            string priceType = CmbPriceType.SelectedItem.ToString();
            // LMT and SL_LMT enable the price box, and MKT and SL_MKT disable it. Any other text
            // leaves it as it was.
            switch (priceType)
            {
                case UFT_Strings.ptypeLMT:
                    TxtPrice.IsEnabled = true;
                    break;
                case UFT_Strings.ptypeMKT:
                    TxtPrice.IsEnabled = false;
                    break;
                case UFT_Strings.ptypeSL_LMT:
                    TxtPrice.IsEnabled = true;
                    break;
                case UFT_Strings.ptypeSL_MKT:
                    TxtPrice.IsEnabled = false;
                    break;
                default:
                    break;
            }
            // The price is cleared on every non-null change, including a switch to LMT, so a price
            // typed for the previous type is not kept.
            NorenStores.bluCreateIOIViewModel.Price = UFT_DataFormatter.IOINullString;
        }


        public override void OnShowWindow(object[] parameters)
        {
            base.OnShowWindow(parameters);
            // With no parameters, the selected market watch item, if any, is loaded with true as
            // the flag. Without one, the model keeps its current state.
            if (parameters == null || (parameters != null && parameters.Length == 0))
            {
                MarketWatchItem marketWatchItem = UFT_Helper.GetSelMwItem(false);
                if (marketWatchItem != null)
                    NorenStores.bluCreateIOIViewModel.Init(marketWatchItem, true);
            }
            else
            {
                dynamic selectedItem = parameters[0];
                // Non-empty parameters must hold at least two entries, and the second must be text
                // that bool.Parse accepts, such as "True". The third is optional and may be null.
                bool isBuyWindow = bool.Parse(parameters[1].ToString());
                bool isWatchListAdd = false;
                if (parameters != null && parameters.Length > 2)
                {
                    if (parameters[2] != null)
                        isWatchListAdd = bool.Parse(parameters[2].ToString());
                }

                // Order details are reset before any branch below seeds the model.
                NorenStores.bluCreateIOIViewModel.ResetOrderDetails();

                // A null first parameter matches no type pattern and falls to default. Default
                // tries the selected market watch item and otherwise initialises with only the buy
                // or sell flag.
                switch (selectedItem)
                {
                    case MarketWatchItem marketWatchItem:
                        if (marketWatchItem != null)
                            NorenStores.bluCreateIOIViewModel.Init(marketWatchItem, isBuyWindow);
                        else
                            NorenStores.bluCreateIOIViewModel.Init(true);
                        break;
                    case BluBookItem _item:
                        if (_item != null)
                        {
                            // When adding to a watch list, the direction comes from the item
                            // itself: a Buy item gives Init(_item, true) whatever isBuyWindow
                            // says. Otherwise InitFromBookItem uses the caller's isBuyWindow.
                            bool isMpake = _item.TransType == UFT_Strings.transTypeBuy ? true : false;
                            if (isWatchListAdd)
                                NorenStores.bluCreateIOIViewModel.Init(_item, isMpake);
                            else
                                NorenStores.bluCreateIOIViewModel.InitFromBookItem(_item, isBuyWindow);
                        }
                        else
                            NorenStores.bluCreateIOIViewModel.Init(isBuyWindow ? UFTConstants.xf.Buy : UFTConstants.xf.Sell);
                        break;
                    default:
                        var defaultItem = UFT_Helper.GetSelMwItem(false);
                        if (defaultItem != null)
                            NorenStores.bluCreateIOIViewModel.Init(defaultItem, isBuyWindow);
                        else
                            NorenStores.bluCreateIOIViewModel.Init(isBuyWindow ? UFTConstants.xf.Buy : UFTConstants.xf.Sell);
                        break;
                }
            }

            // Validations are attached on every show, after the model has been seeded.
            DataValidator.AddValidations(TxtPrice, TxtSymbol, this);
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Right presses never start a drag. DragMove throws InvalidOperationException when the
            // left button is not down, for example on a middle click, and the empty catch absorbs
            // that.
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
