/*
 * Runs the window for creating, modifying or replacing a scrip alert, backed by one alert view
 * model that lives in NorenStores. The constructor creates that view model on first use, points it
 * at this window, and connects the scrip and client pickers to their lookup stores.
 * BeforeInvokeWindow can stop the window from opening when the target market watch item has option
 * type "NA". OnShowWindow then clears the view model and fills it from the item passed in, or from
 * the selected market watch row when nothing is passed. Choosing a condition sets up the value and
 * operator boxes and seeds the value from the current scrip's live figure.
 */
using DevExpress.Xpf.Core.Native;
using SyreVex;
using MilaBex;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Enums = MilaBex.NorenConstants;
using SyvaDex.UFT_Stores;
using NorenRTD;
using Microsoft.Win32;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Mvvm.Native;
using DevExpress.Utils.Filtering;
using DevExpress.Xpf.Core;
using System.Net.Http;
using System.Windows.Threading;
using FontAwesome.Sharp;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for CreateScripAlertWin.xaml
    /// </summary>
    public sealed partial class CreateScripAlertWin : WindowBase
    {
        /// <summary>
        /// Set from NorenStores.scripAlertViewModel in the constructor, so every instance of this window shares one
        /// view model.
        /// </summary>
        public ScripAlertViewModel vm;


        public CreateScripAlertWin() : base()
        {
            InitializeComponent();

            if (NorenStores.scripAlertViewModel == null)
                NorenStores.scripAlertViewModel = new ScripAlertViewModel();


            // SetParentView runs on every construction, so the shared view model always refers to
            // the most recently built window, not the first one.
            NorenStores.scripAlertViewModel.SetParentView(this);

            vm = NorenStores.scripAlertViewModel;
            DataContext = vm;
            // The scrip picker searches the scrips store and reports each chosen scrip through the
            // view model's SearchValue callback. It starts filtered to NSE until the exchange
            // combo picks another exchange.
            SelectScripBox.SetOkName(NorenStores.scripsDb);
            SelectScripBox.Callback(NorenStores.scripAlertViewModel.SearchValue);
            SelectScripBox.SetExchangeFilter("NSE");
            SelectClientBox.SetOkName(NorenStores.clientsDb);


        }

        public static string RoleKey { get { return "create_scrip_alert_window"; } }

        /// <summary>
        /// A null selection returns early and leaves the picker as it was. Otherwise the scrip
        /// already picked is cleared before the new exchange filter is applied, so a scrip from the
        /// old exchange cannot stay selected.
        /// </summary>
        private void cbxExchangeMarket_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
    
            string _Exch = String.Empty;
            if (cbxExchangeMarket.SelectedItem == null)
                return;

            SelectScripBox.ResetWatchScrip();
            _Exch = cbxExchangeMarket.SelectedItem.ToString();

            SelectScripBox.IsFiltered = false;
            SelectScripBox.SetExchangeFilter(_Exch);
           
        }

        /// <summary>
        /// Every selection first re-enables both boxes and resets the text to "0.0". Each branch
        /// then chooses integer-only input (IsNumeric) or decimal input (IsFloatNumeric) and seeds
        /// vm.Value from CurrentScrip. For example, "Ltp Greater-Than" on a scrip with LTP 245.5
        /// sets Value to "245.5". With no current scrip, the ?. operator sets Value to null.
        /// </summary>
        private void cbxCondition_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string _AlertCondition = String.Empty;
            if (cbxCondition.SelectedItem == null)
                return;

            _AlertCondition = cbxCondition.SelectedItem.ToString();
            txtValue.IsEnabled = true;
            txtOperator.IsEnabled = true;
            txtValue.Text = "0.0";


            // The branches match the exact display text of the combo item. Text that matches none
            // of them falls to the final else, which keeps "0.0" and decimal input.
            if (_AlertCondition == "Volume Greater-Than")
            {


                // Volume takes the greater-than entry of the operator box, which is then locked.
                vm.SelectedCondition = vm.EnabledCondition[0];
                txtOperator.IsEnabled = false;
                txtValue.IsFloatNumeric = false;
                txtValue.IsNumeric = true;
                vm.Value = vm.CurrentScrip?.Volume.ToString();

            }
            else if (_AlertCondition == "OI Greater-Than")
            {

                // OI conditions allow whole-number input only but leave the operator box editable,
                // unlike the volume branch.
                txtValue.IsFloatNumeric = false;
                txtValue.IsNumeric = true;
                vm.Value = vm.CurrentScrip?.OI.ToString();
            }
            else if (_AlertCondition == "Total OI Greater-Than")
            {
                txtValue.IsFloatNumeric = false;
                txtValue.IsNumeric = true;
                vm.Value = vm.CurrentScrip?.TotalOI.ToString();
            }
            else if (_AlertCondition == "Bar X High Greater-Than")
            {
                // Both bar conditions clear the value and lock both boxes, so the user cannot edit
                // the threshold or the operator. Here the operator is fixed to the first
                // EnabledCondition entry.
                vm.Value = string.Empty;
                vm.SelectedCondition = vm.EnabledCondition[0];
                txtOperator.IsEnabled = false;
                txtValue.IsEnabled = false;
                txtValue.IsFloatNumeric = true;
                txtValue.IsNumeric = false;

            }
            else if (_AlertCondition == "Bar X Low Less-Than")
            {
                vm.Value = string.Empty;
                // This branch assigns a literal condition string rather than an EnabledCondition
                // entry.
                vm.SelectedCondition = "Five-Min-Bar.Low_Less_Or_Equal";
                txtOperator.IsEnabled = false;
                txtValue.IsEnabled = false;
                txtValue.IsFloatNumeric = true;
                txtValue.IsNumeric = false;

            }
            else if (_AlertCondition == "% Change Greater-Than")
            {
                // Percent change takes integer-only input, while the price branches below take
                // decimals.
                txtValue.IsEnabled = true;
                txtValue.IsFloatNumeric = false;
                txtValue.IsNumeric = true;
                vm.Value = vm.CurrentScrip?.PercChange.ToString();

            }
            else if (_AlertCondition == "Ltp Greater-Than")
            {
                txtValue.IsEnabled = true;
                txtValue.IsFloatNumeric = true;
                txtValue.IsNumeric = false;
                vm.Value = vm.CurrentScrip?.LTP.ToString();

            }
            else if (_AlertCondition == "Atp Greater-Than")
            {
                txtValue.IsEnabled = true;
                txtValue.IsFloatNumeric = true;
                txtValue.IsNumeric = false;
                vm.Value = vm.CurrentScrip?.ATP.ToString();

            }
            else if (_AlertCondition == "Offer-Price Greater-Than")
            {
                txtValue.IsEnabled = true;
                txtValue.IsFloatNumeric = true;
                txtValue.IsNumeric = false;
                vm.Value = vm.CurrentScrip?.AskPrice1.ToString();

            }
            else if (_AlertCondition == "Bid-Price Greater-Than")
            {
                txtValue.IsEnabled = true;
                txtValue.IsFloatNumeric = true;
                txtValue.IsNumeric = false;
                vm.Value = vm.CurrentScrip?.BidPrice1.ToString();

            }
            else
            {
                txtValue.IsEnabled = true;
                txtValue.IsFloatNumeric = true;
                txtValue.IsNumeric = false;
            }
        }

        /// <summary>
        /// Returning false after the info box stops the window from opening. With no arguments, the
        /// selected market watch row is checked; when no row is selected, ?. yields null, which is
        /// not "NA", so opening continues.
        /// </summary>
        public override bool BeforeInvokeWindow(params object[] value)
        {
            if (value == null || (value != null && value.Length == 0))
            {

                if (UFT_Helper.GetSelMwItem(false)?.ScripInfo?.OptionType == "NA")
                {
                    UFT_Helper.ShowMessageBox(null, 
                        "You can't create an alert for this script as option details availablity is not there.", 
                        "Create Alert", NorenConstants.IconType.Info);

                    return false;
                }
            }
            else
            {
                // The as cast yields null for any other argument type, such as an alert item or a
                // book item, so only a MarketWatchItem first argument is checked.
                MarketWatchItem _mwItem = value[0] as MarketWatchItem;
                if (_mwItem != null && _mwItem != null)
                {
                    if (_mwItem.ScripInfo?.OptionType == "NA")
                    {
                        UFT_Helper.ShowMessageBox(null, 
                            "You can't create an alert for this script as option details availablity is not there.", 
                            "Create Alert", NorenConstants.IconType.Info);

                        return false;
                    }
                }
            }

            return base.BeforeInvokeWindow(value);
        }

        /// <summary>
        /// ClearFields runs after the base call and before any field is filled, so each showing
        /// starts from empty fields. When the passed item cannot be resolved to a scrip, the window
        /// stays blank.
        /// </summary>
        public override void OnShowWindow(params object[] value)
        {
            base.OnShowWindow(value);

            vm.ClearFields();
            bool _toogle = false;

            #region "Verify params"
            if (value == null || (value != null && value.Length == 0))
            {
                MarketWatchItem scripInfo = UFT_Helper.GetSelMwItem(false);

                if (scripInfo != null)
                {
                    NorenStores.scripAlertViewModel.ShowFields(scripInfo);
                }

                
            }
            else
            {

                object arg = value[0];

                switch (arg)
                {
                    // For an existing alert, the second argument is parsed with bool.Parse. "True"
                    // in any letter case picks the replace view, while "False" or a null argument
                    // picks the modify view. Any other text throws FormatException.
                    case ScripAlItems alScripItem:

                        if (value[1] != null)
                        {
                            _toogle = bool.Parse(value[1].ToString());
                        }
                        if(alScripItem != null)
                        {
                            if (_toogle)
                                NorenStores.scripAlertViewModel.PrepareReplaceView(alScripItem);
                            else
                                NorenStores.scripAlertViewModel.PrepareModifyView(alScripItem);
                        }
                        
                        break;

                    case MarketWatchItem mwScripItem:

                        if (mwScripItem != null)
                        {
                            NorenStores.scripAlertViewModel.ShowFields(mwScripItem);
                        }
                        break;

                    // For book items in the MCX segment, the scrip is looked up by trading symbol
                    // in NFO rather than in MCX. Other segments are looked up in their own
                    // segment. If the lookup finds nothing, the fields stay cleared.
                    case BluBookItem bluItem:

                        if (bluItem != null && bluItem != null)
                        {
                            if (bluItem.ScripInfo != null)
                            {
                                if (bluItem.ExchSeg.Equals("MCX"))
                                {
                                    if (bluItem.ScripInfo == null)
                                    {
                                        bluItem.ScripInfo = ScripsStore.GetByTradingSymbol(bluItem.ExchSeg, bluItem.TradSym);
                                    }
                                    var _fitem = ScripsStore.GetByTradingSymbol("NFO", bluItem.ScripInfo.Trading_Symbol);

                                    if (_fitem != null)
                                        NorenStores.scripAlertViewModel.ShowFields(_fitem);
                                }
                                else
                                {
                                    var _fitem = ScripsStore.GetByTradingSymbol(bluItem.ExchSeg, bluItem.ScripInfo.Trading_Symbol);

                                    if (_fitem != null)
                                        NorenStores.scripAlertViewModel.ShowFields(_fitem);
                                }
                            }
                        }
                        break;

                    // Line book items resolve their scrip by the same MCX-to-NFO rule as blue book
                    // items.
                    case LineBookItem lineItem:

                        if (lineItem != null && lineItem != null)
                        {
                            if (lineItem.ScripInfo != null)
                            {
                                if (lineItem.ExchSeg.Equals("MCX"))
                                {
                                    if (lineItem.ScripInfo == null)
                                    {
                                        lineItem.ScripInfo = ScripsStore.GetByTradingSymbol(lineItem.ExchSeg, lineItem.TradSym);
                                    }
                                    var _fitem = ScripsStore.GetByTradingSymbol("NFO", lineItem.ScripInfo.Trading_Symbol);

                                    if (_fitem != null)
                                        NorenStores.scripAlertViewModel.ShowFields(_fitem);
                                }
                                else
                                {
                                    var _fitem = ScripsStore.GetByTradingSymbol(lineItem.ExchSeg, lineItem.ScripInfo.Trading_Symbol);

                                    if (_fitem != null)
                                        NorenStores.scripAlertViewModel.ShowFields(_fitem);
                                }
                            }
                        }
                        break;

                    // Basket items resolve their scrip by exchange and token instead of by trading
                    // symbol.
                    case BasketItemData _bItem:
                        if (_bItem != null && _bItem != null)
                        {
                            if (_bItem.mwScripInfo != null)
                            {
                                var _fitem = ScripsStore.GetByToken(_bItem.mwScripInfo.Exchange, _bItem.mwScripInfo.Token);

                                if (_fitem != null)
                                    NorenStores.scripAlertViewModel.ShowFields(_fitem);
                            }          
                        }
                        break;

                    // Any other argument type opens the window with cleared fields.
                    default:
                        break;
                }
            }
            #endregion




            // Focus moves to the value box with its text selected, so the first keystroke replaces
            // the seeded value.
            FocusManager.SetFocusedElement(this, txtValue);
            Keyboard.Focus(txtValue);
            txtValue.SelectAll();
        }
    }
}
