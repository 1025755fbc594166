/*
 * Shows a bulk order grid in a dock window and filters its DevExpress columns according to the
 * item it was opened with. The constructor creates the view model, stores it in NorenStores, binds
 * it as DataContext and hands it this window. Each invocation clears the symbol, account, basket,
 * line and sub-line filters, then filters from the first parameter's type, then queues focus on
 * the first row. Filters that come from items apply only while the view model's bAutoFilter is
 * set. Double-clicking a row either updates limits for a red-rejected order or opens order
 * history.
 */
using DevExpress.Xpf.Core;
using SyreVex;
using OmsProtos;
using System;
using System.Windows;
using System.Windows.Controls;
using static SyvaDex.UFT_Stores.BulkOrderBookViewModel;

namespace SyvaDex
{
    public partial class BulkOrderBook : UFT_DockWindow
    {
        //==========================================
        //      Variabless
        //==========================================
        UFT_Stores.BulkOrderBookViewModel viewmodel = null;
        //==========================================
        //      Constructors
        //==========================================
        public  static string RoleKey { get { return "CR_OB"; } }
        public BulkOrderBook()
        {
            InitializeComponent();
            // The same view model instance is kept both in the field and in
            // NorenStores._viewmodelBlkOrderBook, so constructing another window replaces the
            // stored one.
            NorenStores._viewmodelBlkOrderBook = viewmodel = new UFT_Stores.BulkOrderBookViewModel();
            this.DataContext = viewmodel;
            viewmodel.SetTargetWin(this); 
           
        }

        private void OrderFilter_Checked(object sender, RoutedEventArgs e)
        {
            // Limits the User column to an exact match on the logged-in user; this filter is not
            // checked against bAutoFilter.
            SetFilterColumnData("User", NorenStores.userData.LoggedInUser, true);
        }

        private void OrderFilter_Unchecked(object sender, RoutedEventArgs e)
        {
            SetFilterColumnData("User", string.Empty, false);
        }

        internal void SetOBFilter(string trading_Symbol, string strAcId = "")
        {
            // Item-driven filtering is switched off entirely when bAutoFilter is false, leaving
            // whatever filters are already on the grid.
            if(viewmodel.bAutoFilter == false)
                return;

            // A null symbol becomes empty, which SetFilterColumnData pairs with a Contains clause
            // instead of Equals.
            if (String.IsNullOrEmpty(trading_Symbol))
                trading_Symbol = string.Empty;
            
            SetFilterColumnData("TradingSymbol", trading_Symbol, true);
            // The Account filter is only touched when an account is given; after ClearOBViewFilter
            // it therefore stays cleared.
            if(!string.IsNullOrEmpty(strAcId))
                SetFilterColumnData("Account", strAcId, true);
        }

        internal void SetOBFilter(string trading_Symbol, string strBasketId, string strLineId, string strSubLineId)
        {
            if (viewmodel.bAutoFilter == false)
                return;

            if (String.IsNullOrEmpty(trading_Symbol))
                trading_Symbol = string.Empty;

            SetFilterColumnData("TradingSymbol", trading_Symbol, true);
            // Basket and line IDs are set even when null or empty (BluBookItem passes null), and
            // then get a Contains clause; only the sub-line filter is skipped when empty.
            SetFilterColumnData("BasketOrdId", strBasketId, true);
            SetFilterColumnData("LineOrdId", strLineId, true);
            
            if (!string.IsNullOrEmpty(strSubLineId))
                SetFilterColumnData("SubLineOrdId", strSubLineId, true);
        }

        /// <summary>
        /// Resets the five item-driven columns but not User, so the user checkbox filter survives a
        /// new invocation.
        /// </summary>
        internal void ClearOBViewFilter()
        {
            SetFilterColumnData("TradingSymbol", string.Empty, false);
            SetFilterColumnData("Account", string.Empty, false);
            SetFilterColumnData("BasketOrdId", string.Empty, false);
            SetFilterColumnData("LineOrdId", string.Empty, false);
            SetFilterColumnData("SubLineOrdId", string.Empty, false);
        }

        /// <summary>
        /// Equals is used only when bSet is true and strData is non-empty; otherwise Contains. For
        /// example ("Account", "A1", true) gives Equals "A1", while ("Account", "", true) gives
        /// Contains "". colName must name an existing grid column.
        /// </summary>
        private void SetFilterColumnData(string colName, string strData, bool bSet = true)
        {
            var sc = DevExpress.Data.Filtering.Helpers.ClauseType.Contains;

            if (bSet == true)
            {
                sc = DevExpress.Data.Filtering.Helpers.ClauseType.Equals;

            }
            if (String.IsNullOrEmpty(strData))
            {
                sc = DevExpress.Data.Filtering.Helpers.ClauseType.Contains;
            }

            this.uiOrderBookBulk.Columns[colName].AutoFilterCriteria = sc;
            this.uiOrderBookBulk.Columns[colName].AutoFilterValue = strData;
        }

        /// <summary>
        /// A market watch item with option type DS is redirected to the multi-leg order book when
        /// the CR_MLOB role is enabled, and false is returned instead of deferring to the base
        /// class.
        /// </summary>
        public override bool BeforeInvokeDockWindow(object[] arrParams)
        {
            if (arrParams != null && arrParams.Length > 0 && arrParams[0] is UFT_Stores.MarketWatchItem)
            {
                var item = (UFT_Stores.MarketWatchItem)arrParams[0];
                if (item.ScripInfo.OptionType == "DS" && UFT_Helper.IsRoleEnabled("CR_MLOB"))
                {
                    // Open MOLOB
                    NorenStores.uft_GCommands.OpenWindow(MultiLegOrderBook.RoleKey, arrParams);
                    return false;
                }
            }

            return base.BeforeInvokeDockWindow(arrParams);
        }

        public override void OnInvokeDockWindow(object[] arrParams)
        {

            base.OnInvokeDockWindow(arrParams);

            // Filters from the previous invocation are removed before new ones are applied.
            this.ClearOBViewFilter();
            // With no parameters the grid is focused at once, without the delayed call at the end.
            if(arrParams == null || (arrParams != null && arrParams.Length == 0))
            {
                this.SetOrderBookFocus();
                return;
            }
    
            //==========================================
            //      Perforimg the filtering
            //==========================================
            for (int i = 0; i < 1; ++i)
            {
                // Only arrParams[0] is examined, since the loop runs once; a type that matches no
                // branch leaves the filters cleared.
                var item = arrParams[i];
                if (item is UFT_Stores.MarketWatchItem)
                {
                    this.SetOBFilter(((UFT_Stores.MarketWatchItem)item).Trading_Symbol, "");
                    break;
                }
                else if (item is UFT_Stores.OrderBookItem)
                {
                    this.SetOBFilter(((UFT_Stores.OrderBookItem)item).TradingSymbol);
                    break;
                }
                else if (item is UFT_Stores.FillBookItem)
                {
                    this.SetOBFilter(((UFT_Stores.FillBookItem)item).TradingSymbol, ((UFT_Stores.FillBookItem)item).Account);
                    break;
                }
                else if (item is UFT_Stores.PositionsItem)
                {
                    this.SetOBFilter(((UFT_Stores.PositionsItem)item).TradingSymbol, ((UFT_Stores.PositionsItem)item).AcctId);
                    break;
                }
                else if (item is HoldingsItem)
                {
                    // Holdings filter on account only, with the symbol filter set to empty.
                    this.SetOBFilter(string.Empty, ((HoldingsItem)item).AcctId);
                    break;
                }
                else if (item is RedParamItem)
                {
                    var p = ((RedParamItem)item);
                    if (p != null)
                    {
                        // The second element of EntityInfo is passed as the account, so it must
                        // hold at least two entries.
                        var info = p.EntityInfo;
                        if(info != null)
                            this.SetOBFilter(string.Empty, info[1]);
                    }
                    break;
                }
                else if (item is EntityListItem)
                {
                    var p = ((EntityListItem)item);
                    if (p != null)
                        this.SetOBFilter(string.Empty, p.Id);
                    break;
                }
                else if (item is UFT_Stores.LineBookItem)
                {
                    var p = ((UFT_Stores.LineBookItem)item);
                    if (p != null)
                        this.SetOBFilter(p.TradSym, p.BasketOrdId, p.LineOrdId, p.SubLineOrdId);
                    break;
                }
                else if (item is UFT_Stores.BluBookItem)
                {
                    var p = ((UFT_Stores.BluBookItem)item);
                    if (p != null)
                        this.SetOBFilter(p.TradSym, p.BasketOrdId, null, null);
                    break;
                }

                else if (item is UFT_Stores.BluSubLineItem)
                {
                    var p = ((UFT_Stores.BluSubLineItem)item);
                    if (p != null)
                        this.SetOBFilter(p.TradSym, p.BasketOrdId, p.LineOrdId, p.SubLineOrdId);
                    break;
                }

            }

            // Focus is queued to run on the STA thread once ready, after the filters are in place.
            UFT_Helper.RunOnStaThreadWhenReady(300, () => { 
                this.SetOrderBookFocus();
            });


        }

        /// <summary>
        /// Gives keyboard focus to the grid view first, then the view model selects and focuses the
        /// first row.
        /// </summary>
        public void SetOrderBookFocus()
        {
            BulkBookView.Focus();
            this.viewmodel.SelectAndFocus1stRow();
        }

        private void BulkBookView_RowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
        {
            // A non-null result means the order is red-rejected; if it is null, or limits cannot
            // be updated, the double-click falls back to order history.
            var info = viewmodel.IsRedRejectedOrder(false);
            if (info == null || !viewmodel.cmdUpdateLimits.MayCommandExecute())
            {
                viewmodel.cmdOrderHistory.FinalExecute(null);
                return;
            }

            viewmodel.cmdUpdateLimits.FinalExecute(info);
        }

        private void ClickShowHideToolBar(object sender, RoutedEventArgs e)
        {
            // Does nothing if the view model is null.
            viewmodel?.cmdShowHideToolBar.Execute(null);
        }
    }
}
