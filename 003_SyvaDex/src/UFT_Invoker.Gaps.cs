using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public static partial class UFT_Invoker
    {
        /// <summary>
        /// A user was added (NorenUFTHandler.OnRqLoginDetails, USER_ADD): the entity manager's
        /// search is run again so the list holds the new user; with isToDisplay its details open.
        /// </summary>
        public static void AddUserToSource(OmsProtos.UserDetails user, bool isToDisplay)
        {
            NorenStores.entityManagerViewModel?.RefreshSearch();
            if (isToDisplay)
            {
                InvokeWindow_UserDetails(user, true);
            }
        }

        /// <summary>
        /// Sell (or buy) a holding on the exchange the user picked from the holdings menu
        /// ("Sell on NSE" / "Sell on BSE" / "Sell on MSE"): the order window opens on that exchange's scrip
        /// of the holding. Nothing opens when the holding is not listed there. The holdings view names the
        /// exchange (NSE, BSE); the holdings window's items pass their own keys (REDHoldingsViewModel.OnSellOnNse,
        /// OnSellOnBse, OnSellOnMse: Authorized48, Authorized49, Authorized50).
        /// </summary>
        public static void ConvertOrderToSellBSEorNSE(HoldingsItem hItem, bool IsBid, string exchange)
        {
            if (hItem == null) return;

            MarketWatchItem scrip = exchange == "BSE" || exchange == "Authorized49" ? hItem.BSEmwItem
                : exchange == "Authorized50" ? hItem.MSEmwItem : hItem.NSEmwItem;
            if (scrip == null) return;

            InvokeOrderPage1(scrip, IsBid, false, 0, null);
        }

        /// <summary>
        /// Opens the accept/reject window on the kind of pending order given (basket, line,
        /// sub-line, cancel); the window is created on first use and keeps its view model.
        /// </summary>
        public static void LaunchAcceptRejectWindow(OrderInfo mode, object[] param)
        {
            if (NorenStores.NorenWindows.acceptRejectWindow == null)
            {
                NorenStores.NorenWindows.acceptRejectWindow = new AcceptRejectWindow();
            }
            NorenStores.acceptRejectViewModel.oMode = mode;
            InvokeWindow(NorenStores.NorenWindows.acceptRejectWindow, false, param);
        }
        /// <summary>
        /// The option straddle's payoff: the net payoff of the legs for the quantity (negative for
        /// sold legs) is drawn in the straddle payoff view model, which is created on first use.
        /// </summary>
        public static void InvokeStraddlePayOff(System.Collections.ObjectModel.ObservableCollection<MarketWatchItem> legs, long netQty, string product)
        {
            if (NorenStores.optionStraddlePayOffViewModel == null)
            {
                NorenStores.optionStraddlePayOffViewModel = new OptionStraddlePayOffViewModel();
            }
            NorenStores.optionStraddlePayOffViewModel.UpdateTitleSeries(product, string.Empty, string.Empty);
            NorenStores.optionStraddlePayOffViewModel.RenderOptionPayOff(legs, netQty);
        }

        /// <summary>
        /// The "CHARTS" command: the chart of the scrip selected in the current market watch.
        /// </summary>
        public static void InvokeSelectedChart()
        {
            InvokeChart(UFT_Helper.GetSelMwItem(true));
        }

        /// <summary>
        /// The numbered chart commands ("CHARTS - 1" .. "- 3") on the selected scrip: 1 the dock
        /// chart, 2 the candle chart (NorenChart), 3 the VWAP chart. Nothing opens without a
        /// selected scrip.
        /// </summary>
        public static void InvokeNumberedChart(int chartKind)
        {
            MarketWatchItem item = UFT_Helper.GetSelMwItem(true);
            if (item == null) return;

            switch (chartKind)
            {
                case 1:
                    InvokeChart(item);
                    break;
                case 2:
                    InvokePlugin(UI_Languages.UI_CHARTS, item.Exchange + "|" + item.Token + "|" + item.Trading_Symbol);
                    break;
                case 3:
                    InvokePlugin(UI_Languages.UI_VWAP, item.Exchange + "|" + item.Token);
                    break;
            }
        }

        /// <summary>
        /// "CHARTS - 4": the selected scrip's chart in the web chart page.
        /// </summary>
        public static void InvokeWebChart()
        {
            MarketWatchItem item = UFT_Helper.GetSelMwItem(true);
            if (item == null) return;
            WebChartStore.Launch_webChart_URL(item);
        }

        /// <summary>
        /// The chart window commands: the chart window itself opens the candle chart of the
        /// selected scrip; the chart settings and the side panel open the chart settings window
        /// (its settings are not split into the xd pages).
        /// </summary>
        public static void InvokeChartWindow(UFTConstants.xc target, UFTConstants.xd panel)
        {
            if (target == UFTConstants.xc.ChartsWindow)
            {
                InvokeNumberedChart(2);
                return;
            }
            InvokeChartSettings(panel);
        }

        /// <summary>
        /// The default chart's panels (general, indicators): the chart settings window, created
        /// on first use and kept in SolriLiatores.chartSettings as NorenChart does.
        /// </summary>
        public static void InvokeChartSettings(UFTConstants.xd panel)
        {
            if (SolriLiatores.chartSettings == null)
            {
                SolriLiatores.chartSettings = new ChartSettingsWin();
            }
            SolriLiatores.chartSettings.ViewModel.LoadSettings();
            InvokeWindow(SolriLiatores.chartSettings, false, new object[] { panel });
        }

        public static void InvokeChartSettingsPanel(UFTConstants.xd panel)
        {
            InvokeChartSettings(panel);
        }

        /// <summary>
        /// The numbered watch list commands: the n-th of the user's market watch groups (in the
        /// order MarketWatchStore lists them). A number past the last group opens nothing.
        /// </summary>
        public static void InvokeWatchList(UFTConstants.xe watchList)
        {
            var names = MarketWatchStore.GetGroupNames();
            int index = (int)watchList;
            if (index < names.Count)
            {
                InvokeMarketWatch(names[index], false);
            }
        }

        /// <summary>
        /// "CHART TEMPLATES": the saved chart settings (interval and dates) in the chart settings
        /// window.
        /// </summary>
        public static void InvokeChartTemplates()
        {
            InvokeChartSettings(UFTConstants.xd.GeneralParameters);
        }
        /// <summary>
        /// The login is through and the main window comes up (LoginPrefPage, after the scrip
        /// download): the app works in the regular window mode from now on, in which InvokeWindow
        /// shows the windows (the only other mode set in this build is the unlock window's queue).
        /// </summary>
        public static void SetRegularMode()
        {
            NorenStores.UpdateUICommuncatedStatus(MilaBex.NorenConstants.AppStatus.RegularMode);
        }

        /// <summary>
        /// Shows the multi-message popup once its messages are in (UFT_Helper.ShowPopUpMessage
        /// only fills it).
        /// </summary>
        public static void RelaxCloseSequence()
        {
            if (NorenStores.NorenWindows.multiPopupWin != null)
                InvokeWindow(NorenStores.NorenWindows.multiPopupWin, false, null);
        }
    }
}
