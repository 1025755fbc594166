/*
 * Shows a form for adding or modifying a holding. The constructor creates the view model,
 * publishes it in a shared static field on NorenStores, binds it and configures the scrip and
 * client search boxes. OnShowWindow then resets the model and fills it from a positional argument
 * array. A converter turns a boolean into the save button's label.
 */
namespace SyvaDex {
    using System.Windows;
    using System.Windows.Controls;
    using DevExpress.Xpf.Core;
    using SyvaDex.UFT_Stores;
    using DevExpress.Xpf.Docking;
    using SyreVex;
    using DevExpress.Xpf.PropertyGrid;
    using System.Windows.Data;
    using System;

    public sealed partial class AddT1HoldingsWindow : WindowBase {
        private AddT1HoldingsViewModel viewModel;
        public AddT1HoldingsWindow() {
            this.InitializeComponent();

            // The new view model replaces whatever instance NorenStores held, so code reading that
            // shared field sees the model of the most recently constructed window.
            NorenStores.addT1HoldingsViewModel = new AddT1HoldingsViewModel();
            this.viewModel = NorenStores.addT1HoldingsViewModel;
            this.DataContext = this.viewModel;
            this.viewModel.Load(this);
            this.scripSearchBox.SetOkName(NorenStores.scripsDb);
            this.scripSearchBox.Callback(this.viewModel.ScripSelected);
            this.scripSearchBox.SetSearchKey("ALL");
            this.scripSearchBox.SetUniqueKeySearch(true);
            this.clientSearchBox.SetOkName(NorenStores.clientsDb);
        }
        public override void OnShowWindow(object[] h) {
            base.OnShowWindow(h);
            this.viewModel.Reset();

            // With no arguments the window shows the freshly reset model.
            if (h == null || (h != null && h.Length == 0)) {
                return;
            }

            var l = h[0];

            // h[1] picks the product: true gives CNC and false gives MIS.
            if ((bool)h[1]) {
                this.viewModel.SelectedProduct = ExchProd_Data.ConvertProduct("CNC", MilaBex.NorenConstants.UFTDataForm.AddHoldings);
            }
            else {
                this.viewModel.SelectedProduct = ExchProd_Data.ConvertProduct("MIS", MilaBex.NorenConstants.UFTDataForm.AddHoldings);
            }
            // h[3] is read only when there are at least four entries. True treats h[0] as a pro
            // code; false passes it to the client search box as the account.
            if (h.Length > 3) {
                if ((bool)h[3]) {
                    this.viewModel.IsPro = true;
                    this.viewModel.IsCli = false;
                    this.viewModel.Exch_Pcode = l.ToString();
                }
                else {
                    this.viewModel.IsPro = false;
                    this.viewModel.IsCli = true;
                    this.clientSearchBox.SetAccount(l.ToString(), true, string.Empty);
                }
            }
            // h[2] selects the mode. A HoldingsItem loads into modify mode, a MarketWatchItem
            // loads a new entry with optional h[4] text and h[5] flag, and anything else leaves
            // the fields blank.
            var o = h[2];
            var t = o as HoldingsItem;

            if (t != null) {
                this.viewModel.Load(t);
                this.viewModel.IsModify = true;
            }
            else {
                var watchItem = o as MarketWatchItem;

                if (watchItem != null) {
                    var i = string.Empty;

                    if (watchItem != null) {
                        if (h.Length > 4) {
                            i = h[4].ToString();
                        }

                        if (h.Length > 5) {
                            this.viewModel.bSymSearch = (bool)h[5];
                        }

                        this.viewModel.Load(i, watchItem);
                    }
                }
            }

            // Focus moves to the first combo box only when adding a new entry.
            if (!this.viewModel.IsModify) {
                this.firstComboBox.Focus();
            }
        }
    }
    public sealed class AddUserButtonContentConverter : IValueConverter {
        public object Convert(object h, Type l, object o, System.Globalization.CultureInfo t) {
            // The boolean input h must be a bool or the cast throws; true yields "Update".
            if ((bool)h) {
                return "Update";
            }
            return "Save & New";
        }
        public object ConvertBack(object h, Type l, object o, System.Globalization.CultureInfo t) {
            // The converter works one way only.
            throw new NotSupportedException();
        }
    }
}
