/*
 * Code-behind for a WPF window that adds or modifies a holding. The constructor creates a new
 * AddHoldingsViewModel, publishes it in NorenStores, binds it as the DataContext and passes this
 * window to it. It also links the scrip and client search boxes to their stores. Each time the
 * window is shown, OnShowWindow clears the form and then fills it from positional arguments:
 * account code, product flag, the item to prefill from, pro/client flag, segment name and
 * symbol-search flag.
 */
using MilaBex;
using SyreVex;
using System.Windows;
using MarketWatchItem = SyvaDex.UFT_Stores.MarketWatchItem;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for AddHoldingsWindow.xaml
    /// </summary>
    public sealed partial class AddHoldingsWindow : WindowBase
    {
        /// <summary>
        /// Once the constructor has run, this holds the same instance as
        /// NorenStores.addHoldingsViewModel.
        /// </summary>
        AddHoldingsViewModel viewModel;
       
        /// <summary>
        /// Creates a fresh view model and publishes it through NorenStores before binding, so other
        /// code reading NorenStores.addHoldingsViewModel reaches the instance this window uses.
        /// </summary>
        public AddHoldingsWindow()
        {
            InitializeComponent();
            NorenStores.addHoldingsViewModel = new AddHoldingsViewModel();
            viewModel = NorenStores.addHoldingsViewModel;
            DataContext = viewModel;
            // Hands this window to the view model so it can reach the window's controls.
            viewModel.LoadAddHoldingsViewAction(this);
           
            // The scrip search box reports selection changes through the view model's
            // LoadSearchBox delegate and starts in unique-key search mode.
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
            // Clearing runs before the argument check, so a show with no arguments still opens an
            // empty form.
            viewModel.ClearFields();

            // Null or empty args stop here; otherwise args[0] to args[2] are read unguarded, so
            // callers must pass at least three elements, and args[1] must be a bool or the cast
            // throws.
            if (args == null || (args != null && args.Length == 0))
                return;
            object exch_pcode = args[0];
            // args[1] chooses the product: true gives cash and false gives collateral, both
            // converted to the collateral display form.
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
                // args[3] is read only when present: true selects pro mode with args[0] as the
                // account code, and false selects client mode and loads args[0] into the client
                // search box.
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
                    clientSearchBox.LoadClientByPrefTyp(exch_pcode.ToString(),true);
                    // This wil get triggers by user id dropdown selection change event
                }
            }


            // args[2] decides how the form is prefilled: a HoldingsItem puts it in modify mode,
            // and a MarketWatchItem fills the scrip details.
            object plcsearchBy = args[2];
            if(plcsearchBy is HoldingsItem)
            {
                var objholdings = plcsearchBy as HoldingsItem;
                viewModel.SetViewModelByObject(objholdings);
                viewModel.IsModify = true;
            }
            else if(plcsearchBy is MarketWatchItem)
            {
                string strSegName = string.Empty;
                var objMarketWatchItem = plcsearchBy as MarketWatchItem;
                if (objMarketWatchItem != null)
                {
                    // The trailing arguments are optional. For example, five arguments set the
                    // segment name from args[4] but leave bSymSearch unchanged.
                    if (args.Length > 4)
                        strSegName = args[4].ToString();
                    if (args.Length > 5)
                        viewModel.bSymSearch = (bool)args[5];
                    viewModel.SetViewModelByObject(strSegName, objMarketWatchItem);
                }
            }
            // Focus moves to the segment combo only when adding, not when modifying.
            if (!viewModel.IsModify)
                cmbSegment.Focus();
        }

    }
}
