/*
 * Code-behind for an order-entry window that builds its view model, makes it the DataContext and
 * hands it a reference back to the window. It wires a client search box and an embedded scrip
 * search control so that their selections, exchange changes and Enter key call back into the view
 * model. Choosing a product type switches the price and trigger boxes on or off, sets their
 * numeric mode by exchange, sets the market protection percentage and resets both prices.
 * OnShowWindow clears the form before passing the incoming scrip to the view model.
 */
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Hierarchy;
using FontAwesome.Sharp;
using Microsoft.Web.WebView2.Wpf;
using SyreVex;
using ProtoBuf;
using System;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using SyvaDex.CustomControls;
using SyvaDex.UFT_Stores;
using SyvaDex.UTF_Helper;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for SliceOrderWindow.xaml
    /// </summary>
    public sealed partial class SliceOrderWindow : WindowBase
    {

        public AddScripControl scripSearch;
        SliceOrderViewModel viewModel;

        public static string RoleKey => UTFTrans.UT(UFTConstants.ROLE_SLICE_ORDER);

        public SliceOrderWindow()
        {
            InitializeComponent();

            // The resizer instance is discarded; nothing here refers to it again.
            _ = new WindowResizer(this, rootGrid);

            // The same view model instance serves as binding source and receives this window
            // through ViewModel(this).
            this.DataContext = viewModel = new SliceOrderViewModel();
            viewModel.ViewModel(this);

            // Client choices come from NorenStores.clientsDb, and each change is forwarded to
            // SrcCustFirm_SelectionChanged.
            clientSearch.SetOkName(NorenStores.clientsDb);
            clientSearch.RegisterValueChangedAction(viewModel.SrcCustFirm_SelectionChanged);

            // The control is fully configured before it is added to scripSearchPanel; exchange
            // changes reload the exchange combo and Enter refreshes the selected scrip.
            scripSearch = new AddScripControl(true);
            scripSearch.ShowcbSymCombo(false);
            scripSearch.showCurrencyTabControl(false);
            scripSearch.SetAddToBaskVisible();
            scripSearch.SetContextMenuVisible(true);
            scripSearch.BindOnExchangeChanged(viewModel.LoadExchCombo);
            scripSearch.SetOnKeyEnterFn(viewModel.RefreshSelectedScrip);
            scripSearch.AddTouchlineRestriction(false);

            scripSearchPanel.Children.Add(scripSearch);

        }

        private void cmbProducts_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string str = String.Empty;
            // With no selection the handler returns at once, leaving the boxes, protection
            // percentage and prices untouched.
            if (cmbProducts.SelectedItem == null) { return; } else { str = cmbProducts.SelectedItem.ToString(); }

            // Numeric entry is on only for the EXCH_BAG exchange, though the DPR branch below
            // switches price back to numeric for any exchange.
            if (viewModel.Exchange != UTFTrans.UT(UFTConstants.EXCH_BAG))
            {
                txtPrice.IsNumeric = false;
                txtTrigPrice.IsNumeric = false;
            }
            else
            {
                txtPrice.IsNumeric = true;
                txtTrigPrice.IsNumeric = true;
            }

            // Enabled states per type: LMT price only, MKT neither, SL-LMT both, SL-MKT trigger
            // only, DPR price only; an unknown type keeps the current enabled states.
            if (str == UTFTrans.UT("LMT"))
            {
                txtPrice.IsEnabled = true;
                txtTrigPrice.IsEnabled = false;
                viewModel.mktProtPerc = UFTConstants.MKT_PROT_PERC_DEF;
            }
            else if (str == UTFTrans.UT("MKT"))
            {
                txtPrice.IsEnabled = false;
                txtTrigPrice.IsEnabled = false;
                // MKT and SL-MKT take their protection percentage from DataValidator for the
                // current scrip; the other price types reset it to the default.
                viewModel.mktProtPerc = DataValidator.GetMarketProtection(viewModel.CurrentScrip, UTFTrans.UT("MKT"), viewModel.mktProtPerc);
            }
            else if (str == UTFTrans.UT("SL-LMT"))
            {
                txtPrice.IsEnabled = true;
                txtTrigPrice.IsEnabled = true;
                viewModel.mktProtPerc = UFTConstants.MKT_PROT_PERC_DEF;
            }
            else if (str == UTFTrans.UT("SL-MKT"))
            {
                txtPrice.IsEnabled = false;
                txtTrigPrice.IsEnabled = true;
                viewModel.mktProtPerc = DataValidator.GetMarketProtection(viewModel.CurrentScrip, UTFTrans.UT("SL-MKT"), viewModel.mktProtPerc);
            }
            else if (str == UTFTrans.UT("DPR"))
            {
                txtPrice.IsEnabled = true;
                txtTrigPrice.IsEnabled = false;
                viewModel.mktProtPerc = UFTConstants.MKT_PROT_PERC_DEF;
                txtPrice.IsNumeric = true;
            }
            else
            {
                viewModel.mktProtPerc = UFTConstants.MKT_PROT_PERC_DEF;
            }
            // Every recognised or unrecognised type reaches this reset, so switching type discards
            // any typed trigger and price.
            viewModel.TriggerPrice = "";
            viewModel.Price = UFTConstants.DEFAUT_PREMIUM;
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F1)
            {
                // F1 and F2 only change the selected side; the key event is not marked handled.
                viewModel.SelectedTransType = viewModel.TransTypes.Find(s => s == UTFTrans.UT("Buy"));
            }
            if (e.Key == Key.F2)
            {
                viewModel.SelectedTransType = viewModel.TransTypes.Find(s => s == UTFTrans.UT("Sell"));
            }
        }

        private void NumberPad(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The hit test maps the clicked element back to a grid cell, assuming the sender is a
            // UFT_DataGrid whose view is a TableView.
            TableViewHitInfo info = ((TableView)(sender as UFT_DataGrid).View).CalcHitInfo(e.OriginalSource as DependencyObject);
            // Only a click on a data row in the first visible column toggles the check state of
            // the clicked basket item; clicks elsewhere in the grid are ignored.
            if (info.HitTest == TableViewHitTest.RowCell && info.Column.ActualVisibleIndex == 0)
            {
                if ((sender as UFT_DataGrid).GetRow(info.RowHandle) is BasketItemData item)
                {
                    item.CheckState = !item.CheckState;
                }
            }
        }

        public override void OnShowWindow(object[] param)
        {
            base.OnShowWindow(param);

            viewModel.ClearSliceOrderWin(true);

            // With no parameters item stays null and is still passed on, after the form was
            // cleared above.
            object item = null;
            if (param != null && param.Length > 0)
            {
                item = param[0];
            }

            viewModel.ModifyMarketWatchSelectedScrip(item);
        }
    }
}
