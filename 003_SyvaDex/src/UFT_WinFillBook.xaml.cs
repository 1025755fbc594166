/*
 * Drives column auto-filters for the order book dock window on two grids held by the shared
 * OrderBookViewModel: the open order grid and the completed order list. BeforeInvokeDockWindow may
 * send some items to another window; otherwise it starts a perf measurement that the Loaded
 * handler stops. OnInvokeDockWindow defers ApplyInvokeArgs, which restores the layout, clears all
 * filters and then sets new ones from the first argument's type. Every filter write goes through
 * SetColumnFilter, so both grids get the same criteria.
 */
using System.Collections.Generic;
using System.Windows;
using DevExpress.Xpf.Grid;
using SyreVex;

using SyvaDex.UFT_Stores;
using DevExpress.Data.Filtering.Helpers;

namespace SyvaDex
{
  #region OrderBook
  public sealed partial class OrderBook : UFT_DockWindow
  {
    /// <summary>
    /// Shared instance from NorenStores. Its objOpenOrdBook and objCompOrdBook are the filter
    /// targets and may still be null, which several methods check before filtering.
    /// </summary>
    OrderBookViewModel OOUWViewModel;
    public OrderBook()
    {
      this.InitializeComponent();
      OOUWViewModel = NorenStores.orderBookViewModel;
      DataContext = OOUWViewModel;
      OOUWViewModel.OrderBookView(this);      
      DockManager.ShowFloatWindowsInTaskbar = UFTConfig.FloatWindowsInTaskbar;
      // Loaded stops the perf measurement that BeforeInvokeDockWindow starts under the same key.
      this.Loaded += LoadedEventHandle;
    }
    public static string RoleKey { get { return n.cor(-184478126); } }

    private void OnOwnOrdersChecked(object sender, RoutedEventArgs e)
    {
      // Both grids must exist because SetColumnFilter writes to both. Checking keeps only rows
      // whose value in that column exactly equals the logged-in user.
      if (OOUWViewModel.objOpenOrdBook != null && OOUWViewModel.objCompOrdBook != null)
      {
        SetColumnFilter(n.cor(-184322710), NorenStores.userData.LoggedInUser, true);
      }
    }
    private void OnOwnOrdersUnchecked(object sender, RoutedEventArgs e)
    {
      if (OOUWViewModel.objOpenOrdBook != null && OOUWViewModel.objCompOrdBook != null)
      {
        SetColumnFilter(n.cor(-184322710), string.Empty, false);
      }
    }
    internal void ApplySymbolFilter(string symbol, string account, string auctionNum)
    {
      // Runs only when bAutoFilter is set. The symbol column is always written, so a null symbol
      // becomes empty and replaces an earlier symbol filter; the account and auction columns are
      // written only when given.
      if (!OOUWViewModel.bAutoFilter) return;
      if (string.IsNullOrEmpty(symbol)) symbol = string.Empty;
      SetColumnFilter(n.cor(-184323954), symbol, true);
      if (!string.IsNullOrEmpty(account))
        SetColumnFilter(n.cor(-184352647), account, true);
      if (!string.IsNullOrEmpty(auctionNum))
        SetColumnFilter(n.cor(-184348715), auctionNum, true);
    }
    internal void
      ApplyBasketFilter(string symbol, string basketOrdId, string lineOrdId, string subLineOrdId)
    {
      // Basket and line columns are written even when null, which SetColumnFilter turns into
      // begins-with. For example, ApplyBasketFilter("", "B1", null, null) sets basket equals B1
      // and leaves the sub-line column untouched.
      if (OOUWViewModel.objOpenOrdBook == null) return;
      if (!OOUWViewModel.bAutoFilter) return;
      if (string.IsNullOrEmpty(symbol)) symbol = string.Empty;
      SetColumnFilter(n.cor(-184323954), symbol, true);
      SetColumnFilter(n.cor(-184349363), basketOrdId, true);
      SetColumnFilter(n.cor(-184335799), lineOrdId, true);
      if (!string.IsNullOrEmpty(subLineOrdId)) SetColumnFilter(n.cor(-184324532), subLineOrdId, true);
    }
    internal void ApplyLineFilter(string symbol, LineBookItem line)
    {
      if (OOUWViewModel.objOpenOrdBook == null) return;
      if (!OOUWViewModel.bAutoFilter) return;
      if (string.IsNullOrEmpty(symbol)) symbol = string.Empty;

      SetColumnFilter(n.cor(-184323954), symbol, true);
      // Items not flagged bIsUnderTea are matched by basket, line and optional sub-line ids;
      // flagged items are matched by their Pid column alone.
      if (line.bIsUnderTea == false)
      {
        SetColumnFilter(n.cor(-184349363), line.BasketOrdId, true);
        SetColumnFilter(n.cor(-184335799), line.LineOrdId, true);
        if (!string.IsNullOrEmpty(line.SubLineOrdId)) SetColumnFilter(n.cor(-184324532), line.SubLineOrdId, true);
      }
      else SetColumnFilter(n.cor(-184330449), line.Pid, true);
    }

    /// <summary>
    /// Account is reset to the value from NorenStores.entityStore rather than emptied, and this runs before
    /// any new filter is applied.
    /// </summary>
    internal void ClearFilters()
    {
      if (OOUWViewModel.objOpenOrdBook == null) return;
      SetColumnFilter(n.cor(-184323954), string.Empty, false);
      SetColumnFilter(n.cor(-184352647), NorenStores.entityStore.selectedBrkAcId, false);
      SetColumnFilter(n.cor(-184349363), string.Empty, false);
      SetColumnFilter(n.cor(-184335799), string.Empty, false);
      SetColumnFilter(n.cor(-184324532), string.Empty, false);
      SetColumnFilter(n.cor(-184330449), string.Empty, false);
      SetColumnFilter(n.cor(-184348715), string.Empty, false);
    }
    private void SetColumnFilter(string column, string value, bool exactMatch)
    {
      // exactMatch picks Equals, otherwise BeginsWith, and an empty or null value always uses
      // BeginsWith. For example, (col, "ABC", true) gives Equals ABC, while (col, "", true) gives
      // BeginsWith empty.
      ClauseType t = exactMatch ? ClauseType.Equals : ClauseType.BeginsWith;
      if (string.IsNullOrEmpty(value)) t = ClauseType.BeginsWith;
      // Both grids receive the same criteria and value, so the column key must exist in both and
      // both objects must be set.
      OOUWViewModel.objOpenOrdBook.OrderGrid.Columns[column].AutoFilterCriteria = t;
      OOUWViewModel.objOpenOrdBook.OrderGrid.Columns[column].AutoFilterValue = value;
      OOUWViewModel.objCompOrdBook.orderListCtrl.Columns[column].AutoFilterCriteria = t;
      OOUWViewModel.objCompOrdBook.orderListCtrl.Columns[column].AutoFilterValue = value;
    }
    private void LoadedEventHandle(object sender, RoutedEventArgs e) { PerfMonitor.PerfStop(n.cor(-184428477)); }
    public override bool BeforeInvokeDockWindow(object[] args)
    {
      // Returning false after opening another window through uft_GCommands stops this window from
      // opening. That happens only when an item's option type or exchange matches and its role is
      // enabled.
      if (args != null && args.Length > 0)
      {
        var mw = args[0] as UFT_Stores.MarketWatchItem;
        // A MarketWatchItem that matches the option type but lacks the role skips the else branch
        // and opens this window normally.
        if (mw != null && mw.ScripInfo.OptionType == n.cor(-184312585))
        {
          if (UFT_Helper.IsRoleEnabled(n.cor(-184478086)))
          {
            NorenStores.uft_GCommands.OpenWindow(n.cor(-184428461), args); return false;
          }
        }
        else
        {
          var OMW = args[0] as UFT_Stores.MarketWatchItem;
          if (OMW != null)
          {
            if (OMW?.Exchange == n.cor(-184312051))
            {
              if (UFT_Helper.IsRoleEnabled(n.cor(-184455534)))
              {
                NorenStores.uft_GCommands.OpenWindow(n.cor(-184428430), args); return false;
              }
            }
          }
          var od = args[0] as UFT_Stores.BluBookItem;
          if (od != null)
          {
            if (od?.ScripInfo?.ScripInfo?.OptionType == n.cor(-184312585))
            {
              if (UFT_Helper.IsRoleEnabled(n.cor(-184478086)))
              {
                NorenStores.uft_GCommands.OpenWindow(n.cor(-184428461), args); return false;
              }
            }
          }
          var ld = args[0] as UFT_Stores.LineBookItem;
          if (ld != null)
          {
            if (ld?.ScripInfo?.ScripInfo?.OptionType == n.cor(-184312585)
              && UFT_Helper.IsRoleEnabled(n.cor(-184478086)))
            {
              NorenStores.uft_GCommands.OpenWindow(n.cor(-184428461), args); return false;
            }
          }
        }
      }
      PerfMonitor.PerfStart(n.cor(-184428477));
      return base.BeforeInvokeDockWindow(args);
    }


    public override void
      OnInvokeDockWindow(object[] args)
    {
      // ApplyInvokeArgs is not run inline; it is queued through RunOnStaThreadWhenReady with 100.
      UFT_Helper.RunOnStaThreadWhenReady.Invoke(100
        , () => ApplyInvokeArgs(args));
    }
    public void
      ApplyInvokeArgs(object[] args)
    {
      base.OnInvokeDockWindow(args);
      OOUWViewModel.OrderBookLayoutRestore();
      // Earlier filters are cleared before new ones are set, so a previous invocation's filters do
      // not combine with these. With no arguments the book opens unfiltered on the open orders.
      ClearFilters();
      if (args == null || args.Length == 0)
      { FocusOpenOrders(); return; }
      var arg = args[0];
      if (arg is UFT_Stores.MarketWatchItem watchItem)
      {
        // An auction number of "0" counts as none, so only a real auction number narrows the rows.
        if (!string.IsNullOrEmpty(watchItem.AuctionNum) && watchItem.AuctionNum != "0")
          ApplySymbolFilter(watchItem.Trading_Symbol, string.Empty, watchItem.AuctionNum.ToString());
        else
          ApplySymbolFilter(watchItem.Trading_Symbol, string.Empty, string.Empty);
      }
      else if (arg is UFT_Stores.OrderBookItem orderItem)
        ApplySymbolFilter(orderItem.TradingSymbol, string.Empty, string.Empty);
      else if (arg is UFT_Stores.FillBookItem fillItem)
        ApplySymbolFilter(fillItem.TradingSymbol, fillItem.Account, string.Empty);
      else if (arg is UFT_Stores.PositionsItem position)
        ApplySymbolFilter(position.TradingSymbol, position.AcctId, string.Empty);
      else if (arg is HoldingsItem holding)
        ApplySymbolFilter(string.Empty, holding.AcctId, string.Empty);
      else if (arg is RedParamItem redParam)
      {
        // The second EntityInfo entry is used as the account; a null EntityInfo applies no filter.
        if (redParam.EntityInfo != null) ApplySymbolFilter(string.Empty, redParam.EntityInfo[1], string.Empty);
      }
      else if (arg is OmsProtos.EntityListItem entity)
        ApplySymbolFilter(string.Empty, entity.Id, string.Empty);
      else if (arg is UFT_Stores.LineBookItem lineItem)
        ApplyLineFilter(string.Empty, lineItem);
      else if (arg is UFT_Stores.BluBookItem basketItem)
        ApplyBasketFilter(string.Empty, basketItem.BasketOrdId, null, null);
      else if (arg is UFT_Stores.BluSubLineItem subLineItem)
        ApplyBasketFilter(subLineItem.TradSym, subLineItem.BasketOrdId, subLineItem.LineOrdId, subLineItem.SubLineOrdId);
      else if (arg is AlgoOrderBookItem algoOrder)
        ApplyBasketFilter(string.Empty, algoOrder.OrderNum, null, null);
      else if (arg is Dictionary<string, string> filters && filters.Count > 0)
      {
        // Each key is used as a column name with exact matching, though an empty value still falls
        // back to begins-with.
        foreach (var kvp in filters)
        {
          SetColumnFilter(kvp.Key, kvp.Value, true);
        }
      }
      FocusOpenOrders();
    }
    protected override void OnIsActiveChangedCore()
    {
      base.OnIsActiveChangedCore();
      OOUWViewModel?.OrderBookLayoutRestore();
    }
    public void FocusOpenOrders()
    {
      if (OOUWViewModel.objOpenOrdBook != null)
      {
        DockManager.DockController.Activate(OOUWViewModel.objOpenOrdBook, true);
        OOUWViewModel.objOpenOrdBook?.OrderView.Focus();
        OOUWViewModel.objOpenOrdBook?.ViewModel.SelectFirstVisibleOrder();
      }
    }
    private void OnShowHideToolBarClick(object sender, RoutedEventArgs e)
    {
      OOUWViewModel?.cmdShowHideToolBar.Execute(null);
    }
    public override void OnMainWinLoadedComplete()
    {
      OOUWViewModel?.OrderBookLayout();
      base.OnMainWinLoadedComplete();
    }
  }
  #endregion
}
