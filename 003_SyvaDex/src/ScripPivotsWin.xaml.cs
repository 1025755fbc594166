/*
 * Shows pivot levels for a market watch item by binding to one ScripPivotsViewModel, created on
 * first use and kept in NorenStores. Each OnShowWindow clears old levels, picks the scrip, updates
 * market watch subscriptions and sends a pivot request whose reply goes to the view model.
 */
using MilaBex;
using SyreVex;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Markup;
using SyvaDex.UFT_Stores;

#nullable disable
namespace SyvaDex
{
  public sealed partial class ScripPivotsWin : WindowBase, IComponentConnector
  {
    public ScripPivotsViewModel ScripsPivotVm;

    public ScripPivotsWin()
    {
      this.InitializeComponent();
      if (NorenStores.scripPivotsViewModel == null)
        NorenStores.scripPivotsViewModel = new ScripPivotsViewModel();
      this.DataContext = (object) (this.ScripsPivotVm = NorenStores.scripPivotsViewModel);
      this.ScripsPivotVm.set_ScripsPivotWin(this);
    }

    public override void OnShowWindow(object[] args)
    {
      base.OnShowWindow(args);
      // Clearing first means the previous scrip's levels are not shown while the new reply is
      // pending.
      this.ScripsPivotVm.resetData();
      MarketWatchItem marketWatchItem;
      if (args == null || args[0] == null)
        marketWatchItem = UFT_Helper.GetSelMwItem(false);
      else
        marketWatchItem = args[0] as MarketWatchItem;
      bool isCashSegment = ExchangePref.GetSegment(marketWatchItem.Exchange) == "CM";
      MarketWatchItem old = MarketWatchStore.UpdateSubscription(marketWatchItem, this.GetHashCode(), true, false, false);
      if (this.ScripsPivotVm.MwItem != null && old != this.ScripsPivotVm.MwItem)
        MarketWatchStore.UpdateSubscription(this.ScripsPivotVm.MwItem, this.GetHashCode(), true, false);
      // Stores the item UpdateSubscription returned, whose ScripInfo the response conversions then
      // use.
      this.ScripsPivotVm.MwItem = old;
      MilaBex.ReqBroker.GetPivotData(marketWatchItem.Exchange, marketWatchItem.Trading_Symbol, isCashSegment, new OnResponse(this.ScripsPivotVm.HandlePivotResponse));
    }
  }
}
