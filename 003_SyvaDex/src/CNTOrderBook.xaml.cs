/*
 * Dock window for the order book. It takes its view model from the shared store, routes client
 * search changes to it, and writes auto-filter settings to the same named columns on two grids
 * that the view model holds: grdOpenOrders and dgCompOrders. When the window is invoked, it
 * restores panels, clears filters and preselects the current account. It then filters by symbol
 * and account, or by basket and line ids, depending on the type of the first data item.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SyreVex;
using DevExpress.Xpf.Grid;
using DevExpress.Data.Filtering.Helpers;
using MilaBex;
using OmsProtos;
using SyvaDex.UFT_Stores;
using System.Windows.Automation;

namespace SyvaDex
{
    public sealed partial class CNTOrderBook : UFT_DockWindow
    {
        CNTOrderBookViewModel viewModel = null;

        /// <summary>
        /// The terminal prefix followed by the order book's role key.
        /// </summary>
        public static string RoleKey => $"{UFTConfig.TerminalPrefix}{OrderBook.RoleKey}";

        #region Constructor
        public CNTOrderBook()
        {
            InitializeComponent();

            // The view model is shared through the store rather than created here, so it must
            // exist before this window is built, or SetOrderBook throws.
            viewModel = NorenStores.cntOrderBookViewModel;
            DataContext = this.viewModel;

            viewModel.SetOrderBook(this);
           
            clientSearch.SetOkName(NorenStores.clientsDb);
            clientSearch.RegisterValueChangedAction(new Action(viewModel.AddClient));
            dockManager.ShowFloatWindowsInTaskbar = UFTConfig.FloatWindowsInTaskbar;
        }

        #endregion

        #region "Toggle Switch Actions"
        /// <summary>
        /// Switching on filters both grids to exactly the logged-in user; switching off sets an
        /// empty value, which SetColumnFilter applies as begins-with.
        /// </summary>
        private void OnClientToggleChecked(object sender, RoutedEventArgs e)
        {
            if (viewModel.openOrdBook != null && viewModel.compOrdBook != null)
                SetColumnFilter(n.cor(-184322710), NorenStores.userData.LoggedInUser, true);
        }
        private void OnClientToggleUnchecked(object sender, RoutedEventArgs e)
        {
            if (viewModel.openOrdBook != null && viewModel.compOrdBook != null)
                SetColumnFilter(n.cor(-184322710), string.Empty, false);
        }
        #endregion
        /// <summary>
        /// Does nothing unless auto filter is on. A missing symbol is written as an empty
        /// begins-with value. The account filter is written only when an account is given, so
        /// otherwise the account column keeps its current filter.
        /// </summary>
        internal void FilterBySymbol(string tsym, string accId)
        {
            if (!viewModel.bAutoFilter)
                return;

            if (string.IsNullOrEmpty(tsym))
                tsym = string.Empty;

            SetColumnFilter(n.cor(-184323954), tsym, true);

            if (!string.IsNullOrEmpty(accId))
                SetColumnFilter(n.cor(-184352647), accId, true);
        }
        /// <summary>
        /// Like FilterBySymbol, but for basket, line and sub-line ids; the basket and line columns
        /// are written even when null, and the sub-line column only when non-empty.
        /// </summary>
        internal void FilterByLine(string tsym, string boId, string LoId, string subLoId)
        {
            if (viewModel.openOrdBook == null)
                return;

            if (!viewModel.bAutoFilter)
                return;

            if (string.IsNullOrEmpty(tsym))
                tsym = string.Empty;

            SetColumnFilter(n.cor(-184323954), tsym, true);
            SetColumnFilter(n.cor(-184349363), boId, true);
            SetColumnFilter(n.cor(-184335799), LoId, true);

            if (!string.IsNullOrEmpty(subLoId))
                SetColumnFilter(n.cor(-184324532), subLoId, true);
        }
        /// <summary>
        /// Resets all five filtered columns on both grids to empty begins-with values.
        /// </summary>
        internal void ClearFilters()
        {
            if (viewModel.openOrdBook == null)
                return;

            SetColumnFilter(n.cor(-184323954), string.Empty, false);
            SetColumnFilter(n.cor(-184352647), string.Empty, false);
            SetColumnFilter(n.cor(-184349363), string.Empty, false);
            SetColumnFilter(n.cor(-184335799), string.Empty, false);
            SetColumnFilter(n.cor(-184324532), string.Empty, false);
        }

        /// <summary>
        /// Both grids need a column under colName, and each gets the same criteria and value.
        /// Example: value "ABC" with bOn true gives Equals "ABC", with bOn false gives BeginsWith
        /// "ABC"; an empty or null value gives BeginsWith whatever bOn is.
        /// </summary>
        private void SetColumnFilter(string colName, string colVal, bool bOn)
        {
            ClauseType filterType = bOn ? ClauseType.Equals : ClauseType.BeginsWith;
            if (string.IsNullOrEmpty(colVal))
                filterType = ClauseType.BeginsWith;

            viewModel.openOrdBook.grdOpenOrders.Columns[colName].AutoFilterCriteria = filterType;
            viewModel.openOrdBook.grdOpenOrders.Columns[colName].AutoFilterValue = colVal;

            viewModel.compOrdBook.dgCompOrders.Columns[colName].AutoFilterCriteria = filterType;
            viewModel.compOrdBook.dgCompOrders.Columns[colName].AutoFilterValue = colVal;
        }
        /// <summary>
        /// Order: restore panels, clear earlier filters, preselect the account, then filter from
        /// the first data item only; any further items are ignored.
        /// </summary>
        public override void OnInvokeDockWindow(params object[] data)
        {
            base.OnInvokeDockWindow(data);

            viewModel.RestorePanels();

            ClearFilters();

            if (!string.IsNullOrEmpty(NorenStores.entityStore?.selectedBrkAcId))
                clientSearch.SetAccount(NorenStores.entityStore.selectedBrkAcId, true, string.Empty);

            if(data == null || (data != null && data.Length == 0)) return;

            var inData = data[0];

            // The type tests run in sequence and the first match returns; market watch and order
            // items filter by symbol only.
            if(inData is MarketWatchItem item)
            {
                FilterBySymbol(item.Trading_Symbol, string.Empty);
                return;
            }

            if(inData is OrderBookItem ord)
            {
                FilterBySymbol(ord.TradingSymbol, string.Empty);
                return;
            }

            if(inData is FillBookItem fill)
            {
                if(fill != null)
                    FilterBySymbol(fill.TradingSymbol, fill.Account);
                return;
            }

            if(inData is PositionsItem posi)
            {
                if(posi != null)
                    FilterBySymbol(posi.TradingSymbol, posi.AcctId);
                return;
            }

            // Holdings, parameter and entity items filter by account alone, with an empty symbol.
            if(inData is HoldingsItem holds)
            {
                if(holds != null)
                    FilterBySymbol(string.Empty, holds.AcctId);
                return;
            }

            if(inData is RedParamItem param)
            {
                // The second element of EntityInfo is used as the account, so the array needs at
                // least two entries.
                if(param != null && param.EntityInfo != null)
                    FilterBySymbol(string.Empty, param.EntityInfo[1]);
                return;
            }

            if(inData is EntityListItem entity)
            {
                if(entity != null)
                    FilterBySymbol(string.Empty, entity.Id);
                return;
            }

            // Line-type items go to FilterByLine, which also needs the open orders view; a
            // basket-level item passes null line ids.
            if(inData is LineBookItem line)
            {
                if(line != null)
                    FilterByLine(line.TradSym, line.BasketOrdId, line.LineOrdId, line.SubLineOrdId);
                return;
            }

            if(inData is BluBookItem bluOrd)
            {
                if(bluOrd != null)
                    FilterByLine(bluOrd.TradSym, bluOrd.BasketOrdId, null, null);
                return;
            }

            if(inData is BluSubLineItem subLine)
            {
                if(subLine != null)
                    FilterByLine(subLine.TradSym, subLine.BasketOrdId, subLine.LineOrdId, subLine.SubLineOrdId);
                return;
            }
        }


        #region "Events"

        private void OnShowHideToolBarClick(object sender, RoutedEventArgs e)
        {
            viewModel?.cmdShowHideToolBar.Execute(null);
        }
       
        /// <summary>
        /// Live data shaping is applied before the base handler runs, at the point the main window
        /// reports loading complete.
        /// </summary>
        public override void OnMainWinLoadedComplete()
        {
            viewModel?.ApplyLiveDataShaping();

            base.OnMainWinLoadedComplete();
        }
        #endregion
    }
}
