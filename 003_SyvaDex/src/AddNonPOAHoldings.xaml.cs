/*
 * Code-behind for the window that adds non-POA holdings. It mirrors the holdings window but only
 * ever prefills from a market-watch item. The constructor publishes a new
 * AddNonPOAHoldingsViewModel in NorenStores, binds it, gives it this window, and configures the
 * scrip and client search boxes. OnShowWindow clears the view model's fields and then applies
 * positional arguments in a fixed order: product flag, pro/client mode, and finally the scrip and
 * segment.
 */
using MilaBex;
using SyreVex;
using System.Windows;
using MarketWatchItem = SyvaDex.UFT_Stores.MarketWatchItem;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for AddNonPOAHoldings.xaml
    /// </summary>
    public sealed partial class AddNonPOAHoldings : WindowBase
    {
        /// <summary>
        /// After construction this is the same instance stored in
        /// NorenStores.addNonPOAHoldingsViewModel.
        /// </summary>
        AddNonPOAHoldingsViewModel viewModel;
        public AddNonPOAHoldings()
        {
            InitializeComponent();
            NorenStores.addNonPOAHoldingsViewModel = new AddNonPOAHoldingsViewModel();
            viewModel = NorenStores.addNonPOAHoldingsViewModel;
            DataContext = viewModel;
            // The view model needs this window before any show, because ClearFields and validation
            // use its search boxes without a null check.
            viewModel.LoadAddHoldingsViewAction(this);
            scripSearchBox.SetOkName(NorenStores.scripsDb);
            // Set symbol and scrip search darafe to product watch
            scripSearchBox.Callback(viewModel.LoadSearchBox);
            scripSearchBox.SetSearchKey("ScripSearchBoxFav");
            scripSearchBox.SetUniqueKeySearch(true);


            // clientSearchBox
            clientSearchBox.SetOkName(NorenStores.clientsDb);
        }

        public override void OnShowWindow(object[] args)
        {
            base.OnShowWindow(args);
            // Resets the segment, scrip, quantities, price, product and DP account before any
            // arguments are applied.
            viewModel.ClearFields();

            // After this guard, args[0] to args[2] are indexed directly, so at least three
            // elements are required and args[1] must be a bool.
            if (args == null || (args != null && args.Length == 0))
                return;
            object exch_pcode = args[0];
            // true selects the cash product and false selects collateral.
            if ((bool)args[1])
            {
                viewModel.SelectedProduct = ExchProd_Data.ConvertProduct(GenConstants.strProdCash, NorenConstants.UFTDataForm.Coll);
            }
            else
            {
                viewModel.SelectedProduct = ExchProd_Data.ConvertProduct(GenConstants.strProdCollateral, NorenConstants.UFTDataForm.Coll);

            }

            // Chk Both Login and User
            if (args.Length > 3)
            {
                // When present, args[3] picks pro mode (args[0] becomes Exch_Pcode) or client mode
                // (args[0] is loaded into the client search box).
                if ((bool)args[3])
                {
                    viewModel.IsPro = true;
                    viewModel.IsCli = false;
                    viewModel.Exch_Pcode = exch_pcode.ToString();
                }
                else
                {
                    viewModel.IsPro = false;
                    viewModel.IsCli = true;
                    clientSearchBox.LoadClientByPrefTyp(exch_pcode.ToString(), true);
                    // This wil get triggers by user id dropdown selection change event
                }
            }


            // Only a MarketWatchItem in args[2] prefills the form; any other object leaves it
            // cleared.
            object plcsearchBy = args[2];
            if (plcsearchBy is MarketWatchItem)
            {
                string strSegName = string.Empty;
                var objMarketWatchItem = plcsearchBy as MarketWatchItem;
                if (objMarketWatchItem != null)
                {
                    // args[4] supplies the segment and args[5] the symbol-search flag. Either can
                    // be missing, in which case the segment stays empty and bSymSearch keeps its
                    // value.
                    if (args.Length > 4)
                        strSegName = args[4].ToString();
                    if (args.Length > 5)
                        viewModel.bSymSearch = (bool)args[5];
                    viewModel.SetViewModelByObject(strSegName, objMarketWatchItem);
                }
            }
        }
    }
}
