/*
 * Runs a docked holdings window through a REDHoldingsViewModel that it creates and shares via
 * NorenStores. The constructor wires the client search box to LoadClientHoldings and the symbol
 * search box to ScripChanged. Activation, docking and ShowEntity ask the view model for fresh
 * holdings, and grid, clipboard and combo events are passed on to it. The filter helpers set the
 * grid's auto-filter on the first name in REDHoldingsViewModel.Columns.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm;
using DevExpress.Xpf.Grid;
using FontAwesome.Sharp;
using SyreVex;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for RedHoldings.xaml
    /// </summary>
    public sealed partial class RedHoldings : SyreVex.UFT_DockWindow
    {
        public static string RoleKey => "RedHoldings";
        private REDHoldingsViewModel viewModel;
        public RedHoldings()
        {
            InitializeComponent();

            // The new view model is stored in NorenStores.redHoldingsViewModel before use, because the activation,
            // ShowEntity, row double-click and filter handlers all read it from there rather than
            // from the field.
            NorenStores.redHoldingsViewModel= new REDHoldingsViewModel();
            viewModel = NorenStores.redHoldingsViewModel;
            this.DataContext = viewModel;



            // Hands this window to the view model, which can then call back into it.
            viewModel.SetView(this);
            this.FindResource("viewdata");
            clientSearchBox.SetOkName(NorenStores.clientsDb);
            // The load action is registered before __tryPickSelectedItem runs, so any value change
            // that call raises already reaches LoadClientHoldings.
            clientSearchBox.RegisterValueChangedAction(NorenStores.redHoldingsViewModel.LoadClientHoldings);
            clientSearchBox.__tryPickSelectedItem();
            clientSearchBox.IncludeAllAccounts = true;

            viewModel.IsCli= true;
            // Symbol search box
            scripSearchBox.SetOkName(NorenStores.scripsDb);
            scripSearchBox.Callback(viewModel.ScripChanged);
            // The exchanges are passed as one comma-separated string.
            scripSearchBox.SetSearchKey("NSE,NFO,BSE");
            scripSearchBox.SetUniqueKeySearch(true);
        }

        protected override void OnIsActiveChangedCore()
        {
            base.OnIsActiveChangedCore();
            if (IsActive == true)
            {
                // With no shared view model, activation does nothing.
                if (NorenStores.redHoldingsViewModel == null) { return; }

                // Refreshes by the mode currently selected: scrip-wise when IsScripWiseChecked,
                // otherwise by account.
                if (NorenStores.redHoldingsViewModel.IsScripWiseChecked)
                {
                    // Passes false, whereas ShowEntity passes true.
                    NorenStores.redHoldingsViewModel.RequestScripwiseHoldings(false);
                }
                else
                {
                    NorenStores.redHoldingsViewModel.RequestHoldings(false);
                }
            }
        }

        public void ShowEntity(MilaBex.NorenConstants.EntityType ty, string cid)
        {
            // The entity type is set first so that the request that follows uses it.
            NorenStores.redHoldingsViewModel.SetEntityType(ty);
            NorenStores.redHoldingsViewModel.RequestHoldings(true);
        }

        #region com/datagrid
        private void netOrderBook(object sender, RowDoubleClickEventArgs e)
        {
            // The clicked row is not passed on, and OnModifyHoldings gets null.
            NorenStores.redHoldingsViewModel.OnModifyHoldings(null);
        }

        public override void OnInvokeDockWindow(object[] data)
        {
            base.OnInvokeDockWindow(data);
            viewModel.RequestHoldings(false);
        }

        public override void OnDockWindowClose()
        {
            base.OnDockWindowClose();
        }



        private void OnCopyingToClipboard(object sender, CopyingToClipboardEventArgs e)
        {
            viewModel.CopyScrips();
        }

        #endregion

        #region FIltering

        internal void ClearFilter()
        {
            // An empty filter value sets a BeginsWith clause with no value on the first column.
            // Then the whole grid filter string is cleared.
            ApplyFilter(REDHoldingsViewModel.Columns.First(), string.Empty, false);
            reddatagrid.FilterString = string.Empty;
        }

        internal void ApplyFilter(string id)
        {
            // Asks for an exact match. For example, id "A1" gives an Equals clause with value "A1"
            // on the first column.
            ApplyFilter(REDHoldingsViewModel.Columns.First(), id, true);
        }

        private void ApplyFilter(string head, string filter, bool IncludeBlankValue)
        {
            // When IncludeBlankValue is true the clause is Equals, and when it is false the clause
            // is BeginsWith.
            var filterType = IncludeBlankValue ? DevExpress.Data.Filtering.Helpers.ClauseType.Equals : DevExpress.Data.Filtering.Helpers.ClauseType.BeginsWith;
            if (String.IsNullOrEmpty(filter))
            {
                // An empty or null filter always uses BeginsWith, even when an exact match was
                // requested.
                filterType = DevExpress.Data.Filtering.Helpers.ClauseType.BeginsWith;
            }


            // The column is looked up by name, so head must match a grid column.
            reddatagrid.Columns[head].AutoFilterCriteria = filterType;
            reddatagrid.Columns[head].AutoFilterValue = filter;
        }

        #endregion

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any change of selection reloads, whichever item is chosen.
            viewModel.LoadProHoldings();
        }
    }
}
