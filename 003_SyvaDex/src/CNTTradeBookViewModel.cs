/*
 * View model for the client trade book window. It exposes the trade list owned by CNTTradesStore,
 * commands for the window's buttons and menus, and status-bar strings with buy, sell and net
 * totals. OnTimerTick, an override of the base timer view model, recomputes those totals from the
 * rows currently visible in the window's grid. Registering a client clears the order book view
 * model's stores, moves the order subscription from the client held in CNTOrdersStore to the
 * selected one, and requests order and trade recovery. Most members need the window supplied
 * through SetTradeBookWindow first.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using MilaBex;
using SyreVex;
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static MilaBex.NorenConstants;

namespace SyvaDex
{
    public sealed class CNTTradeBookViewModel : BaseTimerViewModel
    {
        #region "Variables"
        /// <summary>
        /// Set by SetTradeBookWindow. RefClients and BtnAddClient_Click use it without a null
        /// check, while ClearFilters and OnTimerTick tolerate null.
        /// </summary>
        public CNTradeBookWindow pCntradeBookWindow;

        private int _lTotalTrades;

        #endregion 

        #region "Properties"
        private bool _IsLayoutsaved;
        /// <summary>
        /// Setters in this class return early when the value is unchanged (strings compared
        /// ordinally), so PropertyChanged is raised only on a real change.
        /// </summary>
        public bool IsLayoutsaved
        {
            get => _IsLayoutsaved;
            set
            {
                if (_IsLayoutsaved == value)
                    return;
                this._IsLayoutsaved = value;
                this.RaisePropertyChanged(nameof(IsLayoutsaved));
            }
        }

        private ICommand _cmdClickRefresh;
        public ICommand cmdClickRefresh { get { return _cmdClickRefresh; } set { if (Equals(_cmdClickRefresh, value)) return; _cmdClickRefresh = value; RaisePropertyChanged(); } }

        public string _viewAccountName;

        public string viewAccountName
        {
            get { return _viewAccountName; }
            set { if (string.Equals(_viewAccountName, value, StringComparison.Ordinal)) return; _viewAccountName = value; RaisePropertyChanged(); }
        }


        public int lTotalTrades
        {
            get { return _lTotalTrades; }
            set
            {
                if (_lTotalTrades == value) { return; }
                _lTotalTrades = value; RaisePropertyChanged();
            }
        }

        private ICommand _cmdRefreshOrders;
        public ICommand cmdRefreshOrders { get { return _cmdRefreshOrders; } set { if (Equals(_cmdRefreshOrders, value)) return; _cmdRefreshOrders = value; RaisePropertyChanged(); } }

        public string _StatusBarBuyQty;

        public string StatusBarBuyQty
        {
            get { return _StatusBarBuyQty; }
            set { if (string.Equals(_StatusBarBuyQty, value, StringComparison.Ordinal)) return; _StatusBarBuyQty = value; RaisePropertyChanged(); }
        }

        public string _StatusBarSellQty;

        public string StatusBarSellQty
        {
            get { return _StatusBarSellQty; }
            set { if (string.Equals(_StatusBarSellQty, value, StringComparison.Ordinal)) return; _StatusBarSellQty = value; RaisePropertyChanged(); }
        }

        public string _StatusBarBuyVal;

        public string StatusBarBuyVal
        {
            get { return _StatusBarBuyVal; }
            set { if (string.Equals(_StatusBarBuyVal, value, StringComparison.Ordinal)) return; _StatusBarBuyVal = value; RaisePropertyChanged(); }
        }

        public string _StatusBarSellVal;

        public string StatusBarSellVal
        {
            get { return _StatusBarSellVal; }
            set { if (string.Equals(_StatusBarSellVal, value, StringComparison.Ordinal)) return; _StatusBarSellVal = value; RaisePropertyChanged(); }
        }

        public string _StatusBarNetVal;

        public string StatusBarNetVal
        {
            get { return _StatusBarNetVal; }
            set { if (string.Equals(_StatusBarNetVal, value, StringComparison.Ordinal)) return; _StatusBarNetVal = value; RaisePropertyChanged(); }
        }

        public string _StatusBarNetQty;

        public string StatusBarNetQty
        {
            get { return _StatusBarNetQty; }
            set { if (string.Equals(_StatusBarNetQty, value, StringComparison.Ordinal)) return; _StatusBarNetQty = value; RaisePropertyChanged(); }
        }

        public string _StatusBarBuyATP;

        public string StatusBarBuyATP
        {
            get { return _StatusBarBuyATP; }
            set { if (string.Equals(_StatusBarBuyATP, value, StringComparison.Ordinal)) return; _StatusBarBuyATP = value; RaisePropertyChanged(); }
        }

        public string _StatusBarSellATP;

        public string StatusBarSellATP
        {
            get { return _StatusBarSellATP; }
            set { if (string.Equals(_StatusBarSellATP, value, StringComparison.Ordinal)) return; _StatusBarSellATP = value; RaisePropertyChanged(); }
        }

        private UFT_Stores.FillBookItem _SelectedItem;

        public UFT_Stores.FillBookItem SelectedItem
        {
            get { return _SelectedItem; }
            set { if (Equals(_SelectedItem, value)) return; _SelectedItem = value; RaisePropertyChanged(); }
        }

        private bool _bShowMyTrades;

        public bool bShowMyTrades
        {
            get { return _bShowMyTrades; }
            set { if (_bShowMyTrades == value) { return; } _bShowMyTrades = value; RaisePropertyChanged(); }
        }

        private bool _bAutoFilter = true;

        public bool bAutoFilter
        {
            get { return _bAutoFilter; }
            set { if (_bAutoFilter == value) { return; } _bAutoFilter = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// Returns the static list owned by CNTTradesStore, so every trade book view model shows
        /// the same rows. It is null until a CNTTradesStore has been constructed, because the list
        /// is created in that constructor.
        /// </summary>
        public ObservableCollection<UFT_Stores.FillBookItem> FillBookList
        {
            get
            {
                return CNTTradesStore.TradesList;
            }
        }


        private ICommand _cmdOpenBuyOE;


        public ICommand cmdOpenBuyOE { get { return _cmdOpenBuyOE; } set { if (Equals(_cmdOpenBuyOE, value)) return; _cmdOpenBuyOE = value; RaisePropertyChanged(); } }

        private ICommand _cmdOpenSellOE;


        public ICommand cmdOpenSellOE { get { return _cmdOpenSellOE; } set { if (Equals(_cmdOpenSellOE, value)) return; _cmdOpenSellOE = value; RaisePropertyChanged(); } }

        private ICommand _cmdAddClient;
        public ICommand cmdAddClient { get { return _cmdAddClient; } set { if (Equals(_cmdAddClient, value)) return; _cmdAddClient = value; RaisePropertyChanged(); } }

        private RelayCommand _cmdClearFilters;
        public RelayCommand cmdClearFilters { get { return _cmdClearFilters; } set { if (Equals(_cmdClearFilters, value)) return; _cmdClearFilters = value; RaisePropertyChanged(); } }


        string _SelectedAccId;
        public string SelectedAccId { get => _SelectedAccId; set { if (string.Equals(_SelectedAccId, value, StringComparison.Ordinal)) return; _SelectedAccId = value; RaisePropertyChanged(); } }
        #endregion

        /// <summary>
        /// Wires each command to its handler. cmdClearFilters goes through ClearGrids, which clears
        /// filters only and leaves the rows in place.
        /// </summary>
        public CNTTradeBookViewModel() : base(1000, true, null)
        {
            this.cmdClickRefresh = new RelayCommand(BtnRefreshPortfolio_Click);
            this.cmdOpenBuyOE = new RelayCommand(MenuMarkBuy);
            this.cmdOpenSellOE = new RelayCommand(MenuMarkSell);
            this.cmdRefreshOrders = new RelayCommand(BtnRefreshOrders_Click);
            this.cmdAddClient = new RelayCommand(BtnAddClient_Click);
            this.cmdClearFilters = new RelayCommand(ClearGrids);
        }

        /// <summary>
        /// Clears the grid view's filters, turns off the my-trades toggle and then reapplies
        /// filtering so the window matches. The toggle is reset even when no window is attached.
        /// </summary>
        private void ClearFilters()
        {
            pCntradeBookWindow?.tvTradeBook.ClearFiltersBtnClick(null, null);
            bShowMyTrades = false;
            pCntradeBookWindow?.ProcessFiltering();
        }

        /// <summary>
        /// Copies the client id currently selected in the window's search box into SelectedAccId.
        /// </summary>
        internal void RefClients()
        {
            pCntradeBookWindow.clientSearchBox.__getSelectedViewId();
            SelectedAccId = pCntradeBookWindow.clientSearchBox.__getSelectedViewId();
        }
        /// <summary>
        /// Registers the selected client as the one whose orders and trades are shown. With no
        /// selection it warns and returns without changing anything. Otherwise the order book
        /// stores are cleared and the previous client's subscription is removed. That removal must
        /// come before SetClientId, because GetClientId still returns the old client at that point.
        /// The new id is then stored, recovery of orders and trades is requested with the order
        /// book view model's callbacks, the order book's client search is synced if that view
        /// exists, and the live subscription is added.
        /// </summary>
        public void BtnAddClient_Click()
        {
            SelectedAccId = pCntradeBookWindow.clientSearchBox.__getSelectedViewId();
            if (string.IsNullOrEmpty(SelectedAccId))
            {
                UFT_Helper.ShowMessageBox(null, "No client is selected.", "Trade Book", IconType.Warning);
                return;
            }

            NorenStores.cntOrderBookViewModel.ClearStores();

            if (!string.IsNullOrEmpty(CNTOrdersStore.GetClientId()))
            {
                MilaBex.OrderBroker.RemoveCNTOrderSubscription(CNTOrdersStore.GetClientId());
            }

            if (!string.IsNullOrEmpty(SelectedAccId))
            {
                CNTOrdersStore.SetClientId(SelectedAccId);
                MilaBex.ReqBroker.SendGetOrderRecovery(SelectedAccId, NorenStores.cntOrderBookViewModel.OnOrderRecovery);
                MilaBex.ReqBroker.SendGetTradeRecovery(SelectedAccId, NorenStores.cntOrderBookViewModel.OnTradeRecovery);

                if (NorenStores.cntOrderBookViewModel.orderBookView != null)
                {
                    NorenStores.cntOrderBookViewModel.orderBookView.clientSearch.SetAccount(SelectedAccId, true, string.Empty);
                }

                MilaBex.OrderBroker.AddCNTOrderSubscription(SelectedAccId);

            }

            UFT_Helper.ShowMessageBox(null, "Done", "Selected client [" + SelectedAccId + "] is registered.", IconType.Success);
            UFT_Helper.ShowLogMessage("Client [" + SelectedAccId + "] is registered.", string.Empty, LogMsgType.OnScreen);
        }

        /// <summary>
        /// Delegates to the order book view model; this window's totals are refreshed through
        /// RefillGrids instead.
        /// </summary>
        public void BtnRefreshOrders_Click()
        {
            NorenStores.cntOrderBookViewModel.RefreshOrders();

        }

        public void SetTradeBookWindow(CNTradeBookWindow window)
        {
            pCntradeBookWindow = window;
        }

        private void ClearGrids()
        {
            ClearFilters();
        }

        private void BtnRefreshPortfolio_Click()
        {
            RefillGrids();
        }

        /// <summary>
        /// Returns when no row is selected. Otherwise it builds order-form parameters from the
        /// selected fill: the script as Exchange and Token joined by a pipe, the row's display
        /// price and the buy flag.
        /// </summary>
        public void MenuMarkBuy()
        {
            if (SelectedItem == null) { return; }

            SyreVex.PluginParameters pars = new SyreVex.PluginParameters();
            pars.Add(PluginParameterKeys.Pid_OrderForm_Script, SelectedItem.Exchange + "|" + SelectedItem.Token);
            pars.Add(PluginParameterKeys.Pid_OrderForm_Price, SelectedItem.Price);
            pars.Add(PluginParameterKeys.Pid_OrderForm_IsBuy, true);
        }

        /// <summary>
        /// Same parameter set as MenuMarkBuy, with the buy flag false.
        /// </summary>
        public void MenuMarkSell()
        {
            if (SelectedItem == null) { return; }

            SyreVex.PluginParameters pars = new SyreVex.PluginParameters();
            pars.Add(PluginParameterKeys.Pid_OrderForm_Script, SelectedItem.Exchange + "|" + SelectedItem.Token);
            pars.Add(PluginParameterKeys.Pid_OrderForm_Price, SelectedItem.Price);
            pars.Add(PluginParameterKeys.Pid_OrderForm_IsBuy, false);
        }

        /// <summary>
        /// Recomputes the status bar at once instead of waiting for the next tick, then calls the
        /// base ResetTimer.
        /// </summary>
        public void RefillGrids()
        {
            OnTimerTick(null, null);
            ResetTimer();
        }

        /// <summary>
        /// Sets all eight status-bar strings to null.
        /// </summary>
        public void ClearStatusBar()
        {
            StatusBarBuyQty = null;
            StatusBarBuyVal = null;
            StatusBarSellVal = null;
            StatusBarSellQty = null;
            StatusBarNetVal = null;
            StatusBarNetQty = null;
            StatusBarBuyATP = null;
            StatusBarSellATP = null;
        }

        /// <summary>
        /// The status bar is cleared before the base reset runs.
        /// </summary>
        public override void OnTimerReset(object sender, EventArgs e)
        {
            ClearStatusBar();

            base.OnTimerReset(sender, e);
        }
        /// <summary>
        /// Totals come from grdData.VisibleItems, so rows hidden by a filter do not count.
        /// Quantities add FillQty as displayed. Values add FillPrice times GetActualQty of FillQty
        /// times the scrip's Multiplier and PriceMultiplier, each of which is 1 when the row has no
        /// scrip. With no window set, nothing is updated, but the base tick still runs.
        /// </summary>
        public override void OnTimerTick(object sender, EventArgs e)
        {
            if (pCntradeBookWindow != null)
            {
                long lBuyQty = 0;
                long lSelQty = 0;

                double dPriceMultiplyer;

                double dMultiplyer;
                SyreVex.ScripData oScrip;

                double dSellTradesSummary = 0;
                double dBuyTradesSummary = 0;
                double dBuyAVGP = 0;
                double dSellAVGP = 0;
                double dNetTradesSummary = 0;

                foreach (UFT_Stores.FillBookItem item in pCntradeBookWindow.grdData.VisibleItems)
                {
                    dPriceMultiplyer = 1;
                    dMultiplyer = 1;
                    oScrip = null;

                    if (item != null)
                    {
                        if (item.ScripInfo != null && item.ScripInfo.ScripInfo != null)
                        {
                            oScrip = item.ScripInfo.ScripInfo;
                            dMultiplyer = item.ScripInfo.ScripInfo.Multiplier;
                            dPriceMultiplyer = item.ScripInfo.ScripInfo.PriceMultiplier;
                        }

                        // Only these exact spellings count as a buy or, below, a sell. Any other
                        // value, including other casing, is left out of both sides.
                        if ((item.TransactionType == "B")
                         || (item.TransactionType == "Buy")
                         || (item.TransactionType == "BUY"))
                        {
                            lBuyQty += item.FillQty;
                            dBuyTradesSummary += (item.FillPrice) * GeneralConvertor.GetActualQty(item.FillQty, oScrip) * dMultiplyer * dPriceMultiplyer;
                        }

                        if ((item.TransactionType == "S")
                         || (item.TransactionType == "Sell")
                         || (item.TransactionType == "SELL"))
                        {
                            lSelQty += item.FillQty;
                            dSellTradesSummary += (item.FillPrice) * GeneralConvertor.GetActualQty(item.FillQty, oScrip) * dMultiplyer * dPriceMultiplyer;
                        }
                    }
                }


                this.StatusBarBuyQty = lBuyQty.ToString();
                this.StatusBarBuyVal = string.Format("{0:0.00}", dBuyTradesSummary);
                this.StatusBarSellVal = string.Format("{0:0.00}", dSellTradesSummary);

                this.StatusBarSellQty = lSelQty.ToString();

                // The average divides summed value by summed displayed quantity and stays 0 with
                // no visible buys, avoiding division by zero. Example: buys of 10 at 100 and 20 at
                // 130, with multipliers 1 and GetActualQty returning the quantity unchanged, give
                // value 3600, quantity 30 and an average of 120.00.
                if (lBuyQty != 0)
                {
                    dBuyAVGP = dBuyTradesSummary / lBuyQty;
                }

                this.StatusBarBuyATP = string.Format("{0:0.00}", dBuyAVGP);

                if (lSelQty != 0)
                {
                    dSellAVGP = dSellTradesSummary / lSelQty;
                }

                this.StatusBarSellATP = string.Format("{0:0.00}", dSellAVGP);

                // Net figures are buy minus sell. Buy value 3600 against sell value 1300 shows
                // 2300.00, and buy quantity 30 against sell quantity 10 shows 20.
                dNetTradesSummary = dBuyTradesSummary - dSellTradesSummary;
                this.StatusBarNetVal = string.Format("{0:0.00}", dNetTradesSummary);


                long lNetQty = lBuyQty - lSelQty;
                this.StatusBarNetQty = lNetQty.ToString();

            }
            base.OnTimerTick(sender, e);
        }
    }

}
