/*
 * Runs the application's main window, using shared state in the NorenStores singletons. The
 * constructor wires the view model, status, index and ticker bars, plugins and an idle timer. The
 * Loaded handler queues InitializeAfterLoad, which sets up the order book panels, restores layouts
 * and subscriptions, switches the app to Ready and then greets the user. The idle timer calls
 * UFT_Invoker.CreateUnlockUFT when it fires outside the Connecting state. Closing goes through
 * UFT_Exit, docking can be restricted by a cached setting, and ribbon pages with no visible
 * command are hidden.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Docking.Base;
using DevExpress.Xpf.Editors;
using static MilaBex.NorenConstants;
using NorenBluApi;
using SyreVex;
using SyvaDex.UFT_Stores;

#pragma warning disable CA1416

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public sealed partial class MainWindow
    {
        /// <summary>
        /// Holds the docking setting once it has been read: null until the first docking attempt,
        /// then cached. Because it is public, outside code can reset it to null so the setting is
        /// read again.
        /// </summary>
        public bool? put;

        /// <summary>
        /// The mouse position relative to puy at the last counted input. A button-free mouse event
        /// at this same point is not counted as activity.
        /// </summary>
        private Point lastMousePosition = default;

        /// <summary>
        /// Environment.TickCount64 value, in milliseconds, of the last input that restarted the
        /// idle timer. Starting at 0 means the first qualifying input is counted once the system
        /// tick count passes 30000.
        /// </summary>
        private long lastInputTicks = 0;

        private readonly DispatcherTimer idleTimer = null;

        public MainWindow()
        {
            InitializeComponent();
            // Must run before the Activated handler below and the message boxes, which reach this
            // window through Application.Current.MainWindow.
            Application.Current.MainWindow = this;
            DataContext = NorenStores.mainWindowViewModel;
            NorenStores.mainWindowViewModel.AppName = UFTConfig.GetConfigValue(n.cor(-184302188))?.ToString();
            NorenStores.mainWindowViewModel.AppTitle = UFTConfig.AppTitle;
            NorenStores.mainWindowViewModel.mainWindow = this;
            _ = new SyvaDex.UTF_Helper.WindowResizer(this, puz);
            NorenStores.mainWindowViewModel.BindWindowCommands(this);
            pvx.Children.Add(NorenStores.uftStatusBar);
            pvb.Children.Add(NorenStores.indxBarCtrl);
            // The trade ticker bar is added only for this enabled segment. Its visibility then
            // comes from a stored setting that defaults to hidden.
            if (NorenStores.userData.EnabledSegSet.Contains(n.cor(-184451570)))
            {
                pvp.Children.Add(NorenStores.traderTickerBar);
                NorenStores.mainWindowViewModel.ShowTradeTickerBar = NorenStores.settingsStore.GetValue(UFTConstants.abce, false);
            }
            Icon = NorenStores.GetAppIcon();
            UFT_DockWindow.SetOnDestroyCallBack(NorenStores.mainWindowViewModel.ClosePanel);
            // Input tracking is attached only when UFTConfig.UnlockKey is blank. Otherwise the idle
            // timer is never reset by user input.
            if (string.IsNullOrWhiteSpace(UFTConfig.UnlockKey))
            {
                InputManager.Current.PreProcessInput += OnPreProcessInput;
            }
            // IsEnabled starts the countdown at once. The interval comes from settings and
            // defaults to 360 minutes.
            idleTimer = new DispatcherTimer
            {
                Interval = TimeSpan.FromMinutes(NorenStores.settingsStore.GetValue(UFTConstants.aaxq, 360)),
                IsEnabled = true
            };
            idleTimer.Tick += OnIdleTimerTick;
            // The loader is always created, but plugins load only for the enabled segment.
            // IsPluginLoaded is queried after LoadAll, so bShowMasterPos is false whenever loading
            // was skipped.
            NorenStores.pluginsLoader = new SyvaDex.UFT_Stores.PluginsLoader(this);
            if (NorenStores.userData.EnabledSegSet.Contains(n.cor(-184451564)))
            {
                NorenStores.pluginsLoader.LoadAll();
            }
            NorenStores.mainWindowViewModel.bShowMasterPos = NorenStores.pluginsLoader.IsPluginLoaded(n.cor(-184451547));
            pve.ToolbarItemLinks.Add(pvf);
            pve.ToolbarItemLinks.Add(pvg);
            pve.ToolbarItemLinks.Add(pvh);
            pve.ToolbarItemLinks.Add(pvi);
            pve.ToolbarItemLinks.Add(pvj);
            // Activation of a minimized main window triggers an explicit Activate call on it.
            Application.Current.MainWindow.Activated += delegate (object s, EventArgs e)
            {
                Window mainWindow = Application.Current.MainWindow;
                if (mainWindow.WindowState == WindowState.Minimized)
                {
                    mainWindow.Activate();
                }
            };
        }

        private void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            // The ribbon stays hidden until HideEmptyRibbonPages has decided which pages have visible content. HideEmptyRibbonPages
            // then shows it again.
            pve.Visibility = Visibility.Hidden;
            // Queued rather than run inline, so InitializeAfterLoad runs after this handler
            // returns, at Render priority.
            Dispatcher.BeginInvoke(new Action(InitializeAfterLoad), System.Windows.Threading.DispatcherPriority.Render);
        }

        private void NotifyLoginAndLoadSymbols()
        {
            // The greeting uses the logged-in user name, or AppName when that is not blank. The
            // same title heads the 2FA prompt below.
            string title = string.Format("Hi " + NorenStores.userData.LoggedInUser, Array.Empty<object>());
            if (!string.IsNullOrWhiteSpace(NorenStores.mainWindowViewModel.AppName))
            {
                title = string.Format("Hi " + NorenStores.mainWindowViewModel.AppName, Array.Empty<object>());
            }
            UFT_Helper.ShowMessageBox(App.MainWindow, "Market Watch", title, IconType.None);
            // A false result triggers a second load with rfq set to true. A true result with
            // missing scrip keys opens the symbol update window; a false one only logs the
            // download failure.
            bool marketWatch = MarketWatchStore.LoadDefaultWatch(false);
            if (MarketWatchStore.MissingScripKeys.Count > 0)
            {
                if (marketWatch)
                {
                    NorenStores.uft_GCommands.OpenWindow("Update Symbol Details");
                }
                else
                {
                    UFT_Helper.ShowLogMessage("Couldn't download script file", string.Empty);
                }
            }
            if (!marketWatch)
            {
                MarketWatchStore.LoadDefaultWatch(rfq: true);
            }
            if (NorenStores.Noren_ApiMain.bIs2FAEnabled)
            {
                // After a delay of 750, an empty PrevQRValue means the two-factor login was not accepted.
                // Answering 1 to the prompt calls vpt with the re-login message.
                UFT_Helper.RunOnStaThreadWhenReady(750, delegate
                {
                    if (string.IsNullOrEmpty(NorenStores.userData.PrevQRValue))
                    {
                        (NorenStores.NorenWindows.defaultPopup as Window)?.Hide();
                        if (UFT_Helper.ShowMessageBox(null, title, "One or more of your login details were unrecognized by Exchange and/or SEBI. Please try to login again with your unique 2FA", MsgBoxButtons.YesNo, IconType.Error) == 1)
                        {
                            NorenStores.uft_GCommands.lIIilIliIl11.FinalExecute("2FA Changed, please login again");
                        }
                    }
                });
            }
        }

        private void OnWindowClosing(object sender, CancelEventArgs e)
        {
            // The close is cancelled unless ExitApplication reports that the exit may proceed.
            if (!UFT_Exit.ExitApplication(ExitType.CLOSE))
            {
                e.Cancel = true;
            }
        }

        internal void NotifyLayoutRestored()
        {
            // A single try block covers the whole loop. An exception from one document skips the
            // remaining documents and NotifyMainWinRestored, and is only logged.
            try
            {
                foreach (UFT_DockWindow document in NorenStores.mainWindowViewModel.DocumentList)
                {
                    document.OnLayoutRestored();
                }
                UFT_DockWindow.NotifyMainWinRestored();
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }

        private void OnTabSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            object selectedItem = pvo.SelectedItem;
            // When the selection is cleared, SelectedItem is null and no workspace is loaded.
            // Otherwise the item's ToString result is used as the workspace name.
            if (selectedItem != null)
            {
                NorenStores.uftWorkSpace.LoadWorkSpace(selectedItem.ToString());
            }
        }

        private void OnDockItemStartDocking(object sender, ItemCancelEventArgs e)
        {
            if (!put.HasValue)
            {
                put = NorenStores.settingsStore.GetValue(UFTConstants.abar, false);
            }
            // With the setting on, a drag that starts from a docked (non-floating) item is
            // cancelled. Floating items can still be docked.
            if (put.Value && e.Item != null && !e.Item.IsFloating)
            {
                e.Cancel = true;
            }
        }

        public void HideEmptyRibbonPages()
        {
            // Every item in pve.Items must be a UFT_RibbonPage, or this cast throws. A page stays
            // visible only if at least one of its groups has a visible link, so a page with no
            // groups is hidden.
            foreach (UFT_RibbonPage item in pve.Items)
            {
                bool result = false;
                foreach (UFT_RibbonPageGroup group in item.Groups)
                {
                    if (HasVisibleLinks(group.ItemLinks))
                    {
                        result = true;
                        break;
                    }
                }
                item.IsVisible = result;
            }
            // Shows the ribbon that OnWindowLoaded hid.
            pve.Visibility = Visibility.Visible;
        }

        private bool HasVisibleLinks(BarItemLinkCollection links)
        {
            // Null and empty collections both count as having no visible link.
            if (links == null)
            {
                return false;
            }
            if (links.Count == 0)
            {
                return false;
            }
            foreach (object item in links)
            {
                if (((BarItemLinkBase)item).IsVisible)
                {
                    return true;
                }
            }
            return false;
        }

        private void OnIdleTimerTick(object sender, EventArgs e)
        {
            // While connecting, the tick is ignored. The timer keeps running, so the next tick
            // comes one full interval later.
            if (NorenStores.AppStatus == AppStatus.Connecting)
            {
                return;
            }
            UFT_Invoker.CreateUnlockUFT();
        }

        private void OnPreProcessInput(object sender, PreProcessInputEventArgs e)
        {
            if (NorenStores.AppStatus == AppStatus.Connecting)
            {
                return;
            }
            long tickCount = Environment.TickCount64;
            // Counted input restarts the timer at most once per 30 s, so the timer can fire up to
            // 30 s early relative to the last input. Example: input at 0 s restarts it, and input
            // at 20 s is skipped. With the default 360 minutes, it fires 359 min 40 s after the
            // last input.
            if (tickCount - lastInputTicks >= 30000)
            {
                if (!(e.StagingItem.Input is InputEventArgs inputEventArgs))
                {
                    return;
                }
                if (inputEventArgs is MouseEventArgs mouseEventArgs)
                {
                    Point position = mouseEventArgs.GetPosition(puy);
                    // A mouse event with no button pressed and an unchanged position is not
                    // treated as activity. Any other mouse event counts.
                    if (mouseEventArgs.LeftButton == MouseButtonState.Released && mouseEventArgs.RightButton == MouseButtonState.Released && mouseEventArgs.MiddleButton == MouseButtonState.Released && mouseEventArgs.XButton1 == MouseButtonState.Released && mouseEventArgs.XButton2 == MouseButtonState.Released && position == lastMousePosition)
                    {
                        return;
                    }
                    lastMousePosition = position;
                }
                else if (inputEventArgs is not KeyboardEventArgs)
                {
                    return;
                }
                lastInputTicks = tickCount;
                // Stop followed by Start restarts the countdown from the full interval.
                idleTimer.Stop();
                idleTimer.Start();
            }
        }

        /// <summary>
        /// Changes the idle interval in minutes and restarts the countdown. A value of zero or
        /// less, or a non-blank UFTConfig.UnlockKey, leaves the timer unchanged.
        /// </summary>
        public void SetIdleInterval(long minutes)
        {
            if (minutes > 0 && string.IsNullOrWhiteSpace(UFTConfig.UnlockKey))
            {
                idleTimer.Stop();
                idleTimer.Interval = TimeSpan.FromMinutes(minutes);
                idleTimer.Start();
            }
        }

        private void InitializeAfterLoad()
        {
            // Runs first, so the ribbon becomes visible before the slower set-up below.
            HideEmptyRibbonPages();
            NorenStores.mainWindowViewModel.IsRibonMin = NorenStores.settingsStore.GetValue(UFTConstants.aayf, true);
            NorenStores.mainWindowViewModel.IsRibonSimplified = NorenStores.settingsStore.GetValue(UFTConstants.aayg, false);
            // The null-conditional calls skip any book view model that was not created.
            NorenStores.orderBookViewModel?.OrderBookRefresh();
            NorenStores.fillsBookViewModel?.Private_AggregatedControls();
            NorenStores.cntOrderBookViewModel?.InitOrderBookPanels();
            NorenStores.ofsOrderBookViewModel?.CreatePanels();
            NorenStores.multiLegOrderBookViewModel?.CreatePanels();
            NorenStores.triggerOrderBookViewModel?.ToggleOrdBookView();
            NorenStores.triggerOrderReportViewModel?.createLayout();
            NorenStores.bluBookViewModel?.CreatePanels();
            NorenStores.lineBookViewModel?.CreateLineBookPanels();
            // The layout is saved after the book panels are created. The settings are saved after
            // that.
            NorenStores.uftWorkSpace.SaveLastLayout();
            NorenStores.settingsStore.SaveSettings();
            pvs.ShowFloatWindowsInTaskbar = UFTConfig.FloatWindowsInTaskbar;
            pvs.OwnsFloatWindows = true;
            NorenStores.indxBarCtrl.LoadIndices();
            NorenStores.favScripStore.LoadFavScrip();
            NorenStores.snapQInstStore.RestoreSnapQuoteWindows();
            MarketWatchStore.OpenMarketWatchGroups();
            UFTFocusAssist.Initialize(NorenStores.mainWindowViewModel.DocumentList);
            // Restores the ribbon layout from a file in the user folder.
            pve.RestoreLayout(UFTConstants.USER_FOLDERPATH + UFTConstants.aawl + n.cor(-184451295));

            bool openOnStart = NorenStores.settingsStore.GetValue(UFTConstants.abes, false);
            if (openOnStart && NorenStores.userData.EnabledSegSet.Contains(n.cor(-184451274)))
            {
                UFT_Invoker.InvokeSpotRates();
            }

            // Applied only if the setting exists; its value is converted to an int quantity
            // calculation mode.
            SettingsItem setting = UFT_SettingStore.GetSetting(UFTConstants.abaa, false);
            if (setting != null)
            {
                PositionsItem.SetQtyCalcMode(GeneralConvertor.GetIntValue(setting.Value));
            }

            bool hasBrokerFeature = NorenStores.userData.EnabledSegSet.Contains(n.cor(-184456887));
            if (hasBrokerFeature)
            {
                NorenStores.acceptRejectViewModel?.RemoveBasketSearchFilters();
                NorenStores.modifyAcceptRejectViewModel?.ResetView();
                NorenStores.bluStore.LoadDefaultBluColors();
            }
            UserPrev privilege = NorenStores.userData.UserPrivilege;
            // Admin, SubAdmin and Dealer count as managers. They subscribe to all login and logout
            // events only when the same segment checked above is enabled.
            bool isManager = privilege == UserPrev.Admin || privilege == UserPrev.SubAdmin || privilege == UserPrev.Dealer;
            if (isManager && NorenStores.userData.EnabledSegSet.Contains(n.cor(-184456887)))
            {
                MilaBex.ReqBroker.AddLoginSubscriptionAll();
                MilaBex.ReqBroker.AddLogOutSubscriptionAll();
            }

            if (NorenStores.userData.EnabledSegSet.Contains(n.cor(-184451880)))
            {
                NorenStores.onlineUserViewModel?.SubscribeLoginLogOut();
            }
            // Default notifications load only when the list is still empty.
            if (NorenStores.notificationWinViewModel.notificationSrc.Count == 0)
            {
                NorenStores.notificationWinViewModel.LoadNotificationDefault();
            }
            if (NorenStores.settingsStore.GetValue(UFTConstants.abak, false))
            {
                pvu.CaptionLocation = CaptionLocation.Bottom;
            }
            // Set before the status switch, so anything that reacts to Ready already sees the
            // window as loaded.
            NorenStores.mainWindowViewModel.bMainWindowLoaded = true;
            // The start-up chain ends here: the books, layout and subscriptions are up, so the
            // stores that wait for a ready app (feed subscriptions, trade and order updates) go on.
            NorenStores.SetAppStatus(AppStatus.Ready);
            // Runs after the Ready status, so this start-up work, the resubscriptions and the
            // greeting happen only once the app is ready.
            NorenStores.norenLinkStore.EnsureServerRunning();
            MarketWatchStore.ResubscribeAll();
            NotifyLoginAndLoadSymbols();
            // Ends the start-up timing measurement.
            PerfMonitor.PerfStop(n.cor(-184457205));
        }
    }
}
