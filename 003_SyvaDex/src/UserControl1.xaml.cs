/*
 * Code-behind of the fill book dock window, which narrows its DevExpress grid by setting column
 * auto-filters from the item the window is opened with. Each load first resets every filter column
 * through FillBookInvoke(), then LoadInvoke picks filters by the type of args[0]. ShowType is the
 * single place that writes a column's filter criteria and value. Most typed filters go through
 * overloads that do nothing unless the view model's bAutoFilter is set, and the view model itself
 * is taken from NorenStores.
 */
using MilaBex;
using SyreVex;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using SyvaDex;
using SyvaDex.UFT_Stores;
using OmsProtos;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Grid;
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Core.Serialization;

namespace SyvaDex
{
    public sealed partial class FillBook : UFT_DockWindow
    {
        /// <summary>
        /// Bound as DataContext in the constructor; the filter methods read its bAutoFilter and
        /// bShowMyTrades flags.
        /// </summary>
        FillsBookViewModel UFTFillBookVM;
        public static string RoleKey
        {
            get
            {
                return RoleName.FBook;
            }
        }
        public FillBook()
        {
            InitializeComponent();
            UFTFillBookVM = NorenStores.fillsBookViewModel;
            DataContext = UFTFillBookVM;
            // The view model receives this window only after InitializeComponent, so the grid and
            // its columns already exist.
            UFTFillBookVM.FillBookInitialization(this);
           
        }
        private void OnToggle(object? sender, System.EventArgs e)
        {
            
        }

        private void cmbShowMyTrade_Checked(object? sender, RoutedEventArgs e)
        {
            // With bShowMyTrades set, the Account column must equal the logged-in user; otherwise
            // it goes back to BeginsWith an empty value. A null view model counts as not set.
            if(UFTFillBookVM?.bShowMyTrades ?? false)
            {
                ShowType(@"Account", NorenStores.userData.LoggedInUser,true);
                return;
                
                
            }
            ShowType(@"Account", string.Empty, false);
            return;
           
        }
        /// <summary>
        /// Filters by symbol, account, account-and-group IDs and the DisplayName column, and only
        /// when bAutoFilter is set. The symbol filter is always written, as Equals for a value and
        /// BeginsWith an empty value otherwise; the other three are written only when non-empty, so
        /// they keep the values left by the reset. Callers pass an auction number as acctAndGrpIDs
        /// and a spread or leg type as broker.
        /// </summary>
        internal void FillBookInvoke(string? sym, string? act, string? acctAndGrpIDs, 
            string? broker)
        {
            if(!UFTFillBookVM.bAutoFilter)
                return;

            if (string.IsNullOrEmpty(sym))
                sym = string.Empty;
            
            ShowType(UFTConstants.TradingSymbolProperty, sym, true);

            if (!string.IsNullOrEmpty(act))
                ShowType(UFTConstants.AccountProperty, act, true);
            

            if(!string.IsNullOrEmpty(acctAndGrpIDs))
                ShowType(UFTConstants.AcctAndGrpProperty, acctAndGrpIDs, true);
            

            if (!string.IsNullOrEmpty(broker))
                ShowType(@"DisplayName", broker, true);            
        }

        /// <summary>
        /// Order-ID variant: basket and line order filters are always written, and an empty or null
        /// ID becomes BeginsWith an empty value; sub-line order and account are written only when
        /// non-empty.
        /// </summary>
        internal void FillBookInvoke(string? sym, string? basketOrdId, string? lineOrdId, 
            string? subLineOrdId, string? account)
        {
            if (!UFTFillBookVM.bAutoFilter)
                return;

            if (string.IsNullOrEmpty(sym))
                sym = string.Empty;
            ShowType(UFTConstants.BasketOrderIdProperty, basketOrdId, true);
            ShowType(UFTConstants.LineOrderIdProperty, lineOrdId, true);
            if (!string.IsNullOrEmpty(subLineOrdId))
                ShowType(UFTConstants.SubLineOrderIdProperty, subLineOrdId, true);
            if (!string.IsNullOrEmpty(account))
                ShowType(UFTConstants.AccountProperty, account, true);
            
        }


        /// <summary>
        /// Resets every filter column this window uses to BeginsWith; all get an empty value except
        /// Account, which begins with the selected client ID. Runs on every load before any typed
        /// filter, regardless of bAutoFilter.
        /// </summary>
        internal void FillBookInvoke()
        {
            ShowType(UFTConstants.TradingSymbolProperty, string.Empty, false);
            ShowType(UFTConstants.AccountProperty, NorenStores.entityStore.GetSelectedClientId(), false);
            ShowType(UFTConstants.BasketOrderIdProperty, string.Empty, false);
            ShowType(UFTConstants.LineOrderIdProperty, string.Empty, false);
            ShowType(UFTConstants.SubLineOrderIdProperty, string.Empty, false);
            ShowType("PID", string.Empty, false);
            ShowType(UFTConstants.AcctAndGrpProperty, string.Empty, false);
            ShowType(UFTConstants.BrokerProperty, string.Empty, false);
            ShowType(@"DisplayName", string.Empty, false);
        }

        /// <summary>
        /// Equals is used only when show is true and the value is non-empty; every other call
        /// writes BeginsWith. Example: ("PID", "", true) gives BeginsWith with an empty value.
        /// criteriaName must name a grid column, which the Dictionary argument path relies on.
        /// </summary>
        private void ShowType(string criteriaName, string criteriaValue, bool show)
        {
            DevExpress.Data.Filtering.Helpers.ClauseType type = show ? DevExpress.Data.Filtering.Helpers.ClauseType.Equals : DevExpress.Data.Filtering.Helpers.ClauseType.BeginsWith;
            if (string.IsNullOrEmpty(criteriaValue))
            {
                type = DevExpress.Data.Filtering.Helpers.ClauseType.BeginsWith;
            }
            FillBookDataGrid.Columns[criteriaName].AutoFilterCriteria =  type;
            FillBookDataGrid.Columns[criteriaName].AutoFilterValue = criteriaValue;
        }
        public override void OnInvokeDockWindow(object[]? args)
        {
            // Defers loading through RunOnStaThreadWhenReady, passing 100, instead of filtering
            // inside this call.
            UFT_Helper.RunOnStaThreadWhenReady.Invoke(100, () => LoadInvoke(args));
        }

        public void LoadInvoke(object[]? args)
        {
            base.OnInvokeDockWindow(args);

            // Base handling runs first, then filters are reset; with no arguments the grid keeps
            // only the reset filters.
            FillBookInvoke();

            if (args == null || (args != null && args.Length == 0))
            {
                FillBookTableView.Focus();
                UFTFillBookVM.Private_AggregatedControls();
                return;
            }

            var pA = args[0];
            if (pA is MarketWatchItem i)
            {
                // A nonzero auction number filters symbol and auction number; a spread row filters
                // on both leg symbols joined by the slash, with the spread type in the DisplayName
                // column.
                if (MilaBex.UFT_Convertor.GetLongValue(i.AuctionNum) != 0)
                {
                    FillBookInvoke(i.Trading_Symbol, string.Empty, i.AuctionNum.ToString(), string.Empty);
                }
                else
                {
                    if (i.OptionType == UFTConstants.Spread)
                        FillBookInvoke(i.ScripInfo.SpreadTradingSymbolLeg1 + UFTConstants.Slash + i.ScripInfo.SpreadTradingSymbolLeg2, string.Empty, string.Empty, UFTConstants.Spread);
                    else
                        FillBookInvoke(i.Trading_Symbol, string.Empty, string.Empty, string.Empty);
                }
            }
            else if (pA is OrderBookItem ob)
            {
                if (ob != null)
                {
                    // A child order without children is shown through its parent from the order
                    // collection, and nothing more is filtered when that parent is not found; a
                    // top-level order with children uses its own legs; any other order filters
                    // symbol and account.
                    if (ob.ParentID != 0 && ob.bHasChildren == false)
                    {
                        var parent = OrdersStore.BookNorenCollection()?.FirstOrDefault(order => order.ID == ob.ParentID);
                        if (parent != null)
                        {
                            ShowFillForOrderBookItem(parent);
                        }
                        
                    }
                    else if (ob.ParentID == 0 && ob.bHasChildren == true)
                    {
                        ShowFillForOrderBookItem(ob);
                    }
                    else
                    {
                        FillBookInvoke(ob.TradingSymbol, ob.Account, string.Empty, string.Empty);

                    }

                }
            }
            else if (pA is FillBookItem fb)
            {
                if (fb != null)
                {
                    FillBookInvoke(fb.TradingSymbol, fb.Account, string.Empty, string.Empty);
                }
            }
            else if (pA is PositionsItem pi)
            {
                if (pi != null)
                {
                    FillBookInvoke(pi.TradingSymbol, pi.AcctId, string.Empty, string.Empty);
                }
            }
            else if (pA is HoldingsItem hi)
            {
                if (hi != null)
                {
                    FillBookInvoke(string.Empty, hi.AcctId, string.Empty, string.Empty);
                }
            }
            else if (pA is RedParamItem ri)
            {
                if (ri != null && ri.EntityInfo != null)
                {

                    // The second element of EntityInfo is used as the account ID.
                    FillBookInvoke(string.Empty, ri.EntityInfo[1], string.Empty, string.Empty);

                }
            }
            else if (pA is EntityListItem ei)
            {
                if (ei != null)
                {
                    
                    FillBookInvoke(string.Empty, ei.Id, string.Empty, string.Empty);
                    
                }
            }

            else if (pA is LineBookItem lt)
            {
                if (lt != null)
                {
                    bool loadTeaFill = false;
                    // The optional second argument is read with bool.Parse, so it must print as
                    // True or False; when true, the broker filter is set to UFTConstants.TeaConst
                    // instead of the account.
                    if (args.Length > 1)
                        loadTeaFill = bool.Parse(args[1].ToString());
                    ShowFillForLinBook(lt, loadTeaFill);
                }

            }
            else if (pA is BluBookItem bt)
            {
                if (bt != null)
                {
                    bool loadMasFill = false;
                    if (args.Length > 1)
                        loadMasFill = bool.Parse(args[1].ToString());

                    // With the flag, only the basket order ID is filtered; without it, the account
                    // is filtered as well, and the null line IDs become BeginsWith an empty value.
                    if (loadMasFill)
                        FillBookInvoke(string.Empty, bt.BasketOrdId, string.Empty, string.Empty, string.Empty);
                    else
                        FillBookInvoke(bt.TradSym, bt.BasketOrdId, null, null, bt.AccId);
                }

            }
            else if (pA is AlgoOrderBookItem oi)
            {
                if (oi != null)
                {
                    // The algo order number is filtered as the basket order ID.
                    FillBookInvoke(string.Empty, oi.OrderNum, null, null, null);
                }

            }
            else if (pA is System.Collections.Generic.Dictionary<string, string> kV)
            {
                if (kV != null)
                {                    
                    // Each pair names a grid column and the value it must equal, written directly
                    // through ShowType, so this path ignores bAutoFilter.
                    if (kV.Count > 0)
                    {
                        foreach (var item in kV)
                            ShowType(item.Key, item.Value, true);
                    }
                }

            }

            // Runs after every type branch, including an argument that matches none of them.
            FillBookTableView.Focus();
            UFTFillBookVM.Private_AggregatedControls();
        }

        /// <summary>
        /// Does nothing unless legs 1 and 2 are present; their symbols joined by the slash form the
        /// symbol filter and the price type goes in the DisplayName column. Three- and four-leg
        /// orders also need their extra legs, and any other price type leaves the reset filters in
        /// place. Goes through FillBookInvoke, so bAutoFilter still applies.
        /// </summary>
        public void ShowFillForOrderBookItem(OrderBookItem parOBI)
        {
            if (parOBI.Leg1Info != null && parOBI.Leg2Info != null)
            {
                string tsym = parOBI.Leg1Info.TradingSymbol + UFTConstants.Slash + parOBI.Leg2Info.TradingSymbol;
                if (parOBI.PriceType == UFTConstants.Spread)
                {
                    FillBookInvoke(tsym, string.Empty, string.Empty, UFTConstants.Spread);
                    return;
                }
                if (parOBI.PriceType == UFTConstants.Straddle)
                {
                    FillBookInvoke(tsym, string.Empty, string.Empty, UFTConstants.Straddle);
                    return;
                }
                if (parOBI.PriceType == UFTConstants.ThreeLeg && parOBI.Leg3Info != null)
                {
                    FillBookInvoke(tsym + UFTConstants.Slash + parOBI.Leg3Info.TradingSymbol, string.Empty, string.Empty, UFTConstants.ThreeLeg);
                    return;
                }
                if (parOBI.PriceType == UFTConstants.FourLeg && parOBI.Leg3Info != null && parOBI.Leg4Info != null)
                {
                    FillBookInvoke(tsym + UFTConstants.Slash + parOBI.Leg3Info.TradingSymbol + UFTConstants.Slash + parOBI.Leg4Info.TradingSymbol, string.Empty, string.Empty, UFTConstants.FourLeg);
                    return;
                }
            }
        }

        public void ShowFillForLinBook(LineBookItem? lt, bool loadTeaFill)
        {
            if (lt == null)
                return;

            if (!UFTFillBookVM.bAutoFilter)
                return;
              
            // When bIsUnderTea is false, basket and line order IDs are always filtered, sub-line
            // only when present, and then either broker equals UFTConstants.TeaConst or account
            // equals the line's account; when true, only the PID column is filtered.
            if (!lt.bIsUnderTea)
             {
                 ShowType(UFTConstants.BasketOrderIdProperty, lt.BasketOrdId, true);
                 ShowType(UFTConstants.LineOrderIdProperty, lt.LineOrdId, true);
                 if (!string.IsNullOrEmpty(lt.SubLineOrdId))
                     ShowType(UFTConstants.SubLineOrderIdProperty, lt.SubLineOrdId, true);
             
                 if (loadTeaFill == true)                
                    ShowType(UFTConstants.BrokerProperty, UFTConstants.TeaConst, true);
                else    
                    ShowType(UFTConstants.AccountProperty, lt.AccId, true);  

             }
             else
                ShowType("PID", lt.Pid, true);                                
        }

        private void OnClickShowToolBar(object? sender, RoutedEventArgs e)
        {
            // Ignored when no view model is bound; otherwise the view model's toolbar command runs
            // with no parameter.
            if (UFTFillBookVM is null)
                return;

            UFTFillBookVM.cmdShowHideToolBar.Execute(null);
        }

        private void GridControl_CustomColumnSort(object? sender, DevExpress.Xpf.Grid.CustomColumnSortEventArgs e)
        {
            // Fill time is sorted by its converted long date-time value rather than as text; other
            // columns keep the grid's own sort because Handled stays false.
            if (e.Column.FieldName == UFTConstants.FillTimeProperty)
            {
                e.Result = System.Collections.Comparer.Default.Compare(UFT_Convertor.ConvertStringToLongDateTime(e.Value1?.ToString()), UFT_Convertor.ConvertStringToLongDateTime(e.Value2?.ToString()));
                e.Handled = true;
            }
        }
    }
}
