/*
 * Opens, reuses and brings forward the application's windows and docking panels from one static
 * class. Top-level windows go through InvokeWindow, which sets the owner and taskbar flag, applies
 * the current layout mode and finally hands parameters to OnShowWindow. Docking panels go through
 * InvokeDockWindow or a method per panel type, each keyed by caption in NorenStores.HashdocWindow,
 * so a second request restores the registered panel instead of building another. Most windows are
 * single instances in NorenStores.NorenWindows, created on first use. The order entry openers
 * share orderEntryWindow: they swap its content with LoadControl, show it, then fill the matching
 * view model, often in a Dispatcher.BeginInvoke callback that runs after the opener returns.
 * Shared state across calls includes the layout mode, the UFT_WorkSpace.IsDockable flag, the
 * registries and the plugin component cache pDncComponent.
 */
using DevExpress.Xpf.Docking;
using MilaBex;
using SyreVex;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using SyvaDex.UFT_Stores;



namespace SyvaDex
{
    /// <summary>
    /// for invoking windows
    /// </summary>
    public static partial class UFT_Invoker
    {
        #region general invoke
        //**********************General Invoker*********************************

        // Registry to store invoked plugin windows by dll's 
        private static Dictionary<Object, Object> pDncComponent = new Dictionary<object, object>();
        /// <summary>
        /// invoke plugin
        /// </summary>
        /// <param name="TypeName">plugin name</param>
        /// <param name="args">pluginParam</param>
        /// <returns>plugin instance</returns>
        public static IUFTPlugin InvokePlugin(String TypeName, PluginParameters args)
        {
            // Plugins are looked up by this exact name in pluginsLoader.LoadedPlugins; a blank
            // name, like a name that is not loaded, gives null without opening anything.
            if (string.IsNullOrWhiteSpace(TypeName)) return null;

            // light mode is not compatible with plugin
            if (NorenStores.CurrentLayoutMode == NorenConstants.AppStatus.LightMode &&
                NorenStores.pluginsLoader.LoadedPlugins.ContainsKey(TypeName))
            {
                // In light mode a loaded plugin is refused: the warning box shows the plugin's
                // PluggerName as its text, and nothing is shown or returned.
                UFT_Helper.ShowMessageBox(null, UI_Languages.WARNING, NorenStores.pluginsLoader.LoadedPlugins[TypeName].PluggerName, NorenConstants.IconType.WARNING);
                return null;
            }
            if (NorenStores.pluginsLoader.LoadedPlugins.ContainsKey(TypeName))
            {
                IUFTPlugin plugin = NorenStores.pluginsLoader.LoadedPlugins[TypeName];
                // args is set before GetPlugger is called, so GetPlugger already sees this call's
                // parameters; the plugin instance is shared, so each call replaces what the
                // previous one stored.
                plugin.args = args;
                object Control = plugin.GetPlugger();
                if (Control != null)
                {
                    // The type GetPlugger returns decides the host: a UserControl is wrapped in a
                    // new dock panel, a UFT_DockWindow is docked as it is, and anything else is
                    // treated as a WindowBase.
                    if (Control is UserControl)
                    {
                        // When the charts plugin hands back a UserControl it is not hosted here
                        // and the method returns null, although args was already set and
                        // GetPlugger already ran.
                        if (plugin.PluggerName == UI_Languages.UI_CHARTS)
                        {
                            return null;
                        }
                        // A fresh panel is built on each call, but InvokeDockWindow keys panels by
                        // caption; once a panel with this plugin name is registered, later calls
                        // restore that first panel, and the newly built panel and its control are
                        // not shown.
                        UFT_DockWindow win = new UFT_DockWindow();
                        win.Caption = plugin.PluggerName;
                        win.Content = Control as UserControl;
                        InvokeDockWindow(win, win.Caption.ToString(), null);

                    }
                    else if (Control is UFT_DockWindow)
                    {
                        // A plug-in panel without its own caption is docked under the plug-in name, as a
                        // UserControl plugger is above.
                        InvokeDockWindow(Control as UFT_DockWindow, (Control as UFT_DockWindow).WinCaption ?? plugin.PluggerName, null);
                    }
                    else
                    {
                        // A result that is not a WindowBase becomes null through the as cast, and
                        // InvokeWindow then returns at once, so nothing appears.
                        InvokeWindow(Control as WindowBase, false, null);
                    }
                }
              
                // The plugin is returned whenever it is loaded, including when GetPlugger gave
                // null and no window opened, so the result does not tell whether anything was
                // shown.
                return plugin;
            }
            return null;
        }

        /// <summary>
        /// invoke plugin
        /// </summary>
        /// <param name="TypeName">plugin name</param>
        /// <param name="Params">plugin parameters</param>
        public static void InvokePlugin(String TypeName, string Params)
        {
            // This overload acts only on the charts and VWAP names; any other name is ignored
            // without a message.
            if (string.IsNullOrWhiteSpace(TypeName)) return;

            if (TypeName == UI_Languages.UI_CHARTS)
            {
                // A new NorenChart is made for each request, and its Add result is docked only
                // when it is a UFT_DockWindow; any other result is dropped.
                NorenChart UFTChart = new NorenChart();
                object Control = UFTChart.Add(Params);
                if (Control is UFT_DockWindow)
                {
                    // The panel's WinCaption becomes the registry key in InvokeDockWindow, so two
                    // charts with the same WinCaption share one panel.
                    InvokeDockWindow(Control as UFT_DockWindow, (Control as UFT_DockWindow).WinCaption.ToString(), null);
                }
            }
            else if (TypeName == UI_Languages.UI_VWAP)
            {
                // Same pattern as the charts branch: a new VWap per call, and only a
                // UFT_DockWindow result is docked.
                VWap UFT_VWap = new VWap();
                object Control = UFT_VWap.ChartView(Params);
                if (Control is UFT_DockWindow)
                {
                    // The host's VWAP panel has no caption of its own: it docks under its type's name.
                    InvokeDockWindow(Control as UFT_DockWindow, ((UFT_DockWindow)Control).WinCaption ??= Control.GetType().Name, null);
                }
            }
        }

   
        /// <summary>
        /// PluginComponent
        /// </summary>
        /// <param name="plugin">plugin instance plugin</param>
        public static void InvokePluginComponent(IExtPluginCompo plugin)
        {
            // A null plugin, or one whose component name is blank, opens nothing.
            if (plugin == null) return;
            if (String.IsNullOrWhiteSpace(plugin.ComponentName)) return;

            // IsDockable picks the host kind. The wrapper built for a component is cached in
            // pDncComponent with the component object itself as key, so a component is wrapped
            // once and later calls show the same wrapper again.
            if (plugin.IsDockable)
            {
                UFT_DockWindow dc;
                // GetComponent is called again for each lookup and insert; the cache hits only
                // when it returns an equal object every time, otherwise a new wrapper is built and
                // stored under the new key.
                if (pDncComponent.ContainsKey(plugin.GetComponent()))
                {
                    dc = pDncComponent[plugin.GetComponent()] as UFT_DockWindow;
                }
                else
                {
                    UFT_DockWindow win = new UFT_DockWindow();
                    // Caption and WinCaption both take the component name, and InvokeDockWindow
                    // uses Caption as its registry key, so two components with the same name end
                    // up sharing one registered panel.
                    win.Caption = plugin.ComponentName;
                    win.WinCaption = plugin.ComponentName;
                    win.bDontRestore = true;
                    win.Content = plugin.GetComponent();
                    dc = win;
                    pDncComponent.Add(plugin.GetComponent(), dc);
                }

                // For a cached wrapper the key passed on is still the component name set when the
                // wrapper was built.
                InvokeDockWindow(dc, dc.Caption.ToString(), null);
            }
            else
            {
                WindowBase wb;
                if (pDncComponent.ContainsKey(plugin.GetComponent()))
                {
                    wb = pDncComponent[plugin.GetComponent()] as WindowBase;
                }
                else
                {
                    // Non-dockable components get a plain WindowBase centred on screen with the
                    // component as its content.
                    WindowBase win = new WindowBase();
                    win.Title = plugin.ComponentName;
                    win.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    win.Content = plugin.GetComponent();
                    wb = win;
                    pDncComponent.Add(plugin.GetComponent(), wb);
                }

                // The window goes through InvokeWindow as a real open, so the layout-mode rules
                // and OnShowWindow apply.
                InvokeWindow(wb, false, null);
            }
        }
        /// <summary>
        /// opens a window
        /// </summary>
        /// <param name="winobj"></param>
        /// <param name="bPreLoad"></param>
        /// <param name="param"></param>
        public static void InvokeWindow(WindowBase winobj, bool bPreLoad, Object[] param)
        {
            // Null is ignored. The steps run in a fixed order: owner and taskbar flag, then the
            // layout-mode gate, then show, un-minimize, Activate and Focus, and OnShowWindow last,
            // once the window is visible and active.
            if (winobj == null) return;
            // The owner is assigned only once and only for real opens. A preloaded window keeps no
            // owner, so it can stay up independently of the main window; nor does a window opened
            // before the main window was first shown (start-up), since WPF refuses that owner.
            if (winobj.Owner == null && !bPreLoad && NorenStores.NorenWindows.mainWindow?.IsLoaded == true)
            {
                winobj.Owner = NorenStores.NorenWindows.mainWindow;
            }

            // ShowInTaskbar is reapplied from UFTConfig on every call, so a changed setting takes
            // effect the next time any window is invoked.
            winobj.ShowInTaskbar = UFTConfig.ShowInTaskBar;

            if (!bPreLoad)
            {
                // In pop-undock mode a real open only adds the window to WindowBase.activeWin and
                // returns; it is not shown, activated or given its parameters here.
                if (NorenStores.CurrentLayoutMode == NorenConstants.AppStatus.PopUndockMode)
                {
                    WindowBase.activeWin.Add(winobj);
                    return;
                }

                // Apart from pop-undock, only light and regular modes show the window; any other
                // mode returns silently. Preloads skip this whole block and are shown in every
                // mode.
                if (NorenStores.CurrentLayoutMode != NorenConstants.AppStatus.LightMode
                    && NorenStores.CurrentLayoutMode != NorenConstants.AppStatus.RegularMode)
                    return;
            }

            // Show is called only for a hidden window; a window already visible is just restored
            // and brought forward.
            if (!winobj.IsVisible)
                winobj.Show();

            // Only a minimized window is returned to Normal; a maximized one keeps its state.
            if (winobj.WindowState == WindowState.Minimized)
                winobj.WindowState = WindowState.Normal;

            winobj.Activate();
            winobj.Focus();

            // Preloads never call OnShowWindow, so param is delivered only on a real open.
            if (!bPreLoad)
                winobj.OnShowWindow(param);
        }


        /// <summary>
        /// Same steps as InvokeWindow, except that Activate and Focus are not called and any
        /// exception from the owner assignment, Show or OnShowWindow is caught and dropped without
        /// logging. The alert windows near the end of this class open through it.
        /// </summary>
        public static void InvokeWindow_BS(WindowBase winobj, bool bPreLoad, Object[] param)
        {
            try
            {
                if (winobj == null) return;

                if (winobj.Owner == null && !bPreLoad && NorenStores.NorenWindows.mainWindow?.IsLoaded == true)
                {
                    winobj.Owner = NorenStores.NorenWindows.mainWindow;
                }

                winobj.ShowInTaskbar = UFTConfig.ShowInTaskBar;

                if (!bPreLoad)
                {
                    if (NorenStores.CurrentLayoutMode == NorenConstants.AppStatus.PopUndockMode)
                    {
                        WindowBase.activeWin.Add(winobj);
                        return;
                    }

                    if (NorenStores.CurrentLayoutMode != NorenConstants.AppStatus.LightMode
                        && NorenStores.CurrentLayoutMode != NorenConstants.AppStatus.RegularMode)
                        return;
                }

                if (!winobj.IsVisible)
                    winobj.Show();

                if (winobj.WindowState == WindowState.Minimized)
                    winobj.WindowState = WindowState.Normal;

                if (!bPreLoad)
                    winobj.OnShowWindow(param);
            }
            catch 
            {
            }
        }
        #endregion

        #region Order Entry opener
        /// <summary>
        /// open order entry page1
        /// </summary>
        /// <param name="mws">market watch item</param>
        public static void InvokeOrderPage1(MarketWatchItem mws, bool IsBidOrder, bool IsFromKey, double Price, string QtyorAmnt)
        {
            //Or Pg-1
            if (!ExchangePref.IsTradableInstrument(mws?.ScripInfo?.InstrumentName))
            {
                // Routing runs in a fixed order: a non-tradable instrument stops here with a
                // warning built from the invalid-instrument text, its name and the not-tradable
                // text; then block instruments (INS_BKTIC) go to the block page, the OFS exchange
                // to its own window, and only the rest reach the standard entry below.
                UFT_Helper.ShowMessageBox(null, UI_Languages.WARNING, UI_Languages.Err_Invalid_Instrument + mws.ScripInfo.InstrumentName + UI_Languages.Err_Invalid_Not_Tradable_Instrument, NorenConstants.IconType.WARNING);
                return;
            }
            if (mws?.ScripInfo?.InstrumentName == UI_Languages.INS_BKTIC)
            {
                // The block page gets the same side, price and quantity; IsFromKey is not passed
                // on.
                InvokeBLOrderPage(mws, IsBidOrder, Price, QtyorAmnt);
                return;
            }
            if (mws?.ScripInfo?.Exchange == UI_Languages.INS_OFS)
            {
                // The OFS window is created on first use and kept in NorenWindows; its view model
                // is reset on every open, before the window's own BeforeInvokeWindow check.
                if (NorenStores.NorenWindows.ofsOrderEntry == null)
                {
                    NorenStores.NorenWindows.ofsOrderEntry = new OFSOrderEntry();
                }
                NorenStores.ofsOrdEntryViewModel.ResetEntry();
                object[] oParam = new object[] { mws };
                // BeforeInvokeWindow receives the same one-element array that InvokeWindow later
                // passes to OnShowWindow; a false result stops the open and leaves the window as
                // it was.
                if (!NorenStores.NorenWindows.ofsOrderEntry.BeforeInvokeWindow(oParam))
                    return;
                InvokeWindow(NorenStores.NorenWindows.ofsOrderEntry, false, oParam);

                return;
            }
            // standard order entry window
            NorenStores.NorenWindows.orderEntryWindow.LoadControl(NorenStores.NorenWindows.orderEntry);
            // The shared order entry window is shown before its fields are filled; the fill is
            // queued with BeginInvoke and runs on the UI thread after this method returns, so code
            // running right after this call still sees the previous entry.
            InvokeWindow(NorenStores.NorenWindows.orderEntryWindow, false, null);

            App.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                //Single instrument order entry
                NorenStores.orderEntryViewModel.ResetOrderEntry(true);
                // Two fills from the same item: the first with IsFromKey, the second with side and
                // price. With a null item both still run, and the side is then set on its own
                // below.
                NorenStores.orderEntryViewModel.FillOrderEntry(mws, IsFromKey);
                NorenStores.orderEntryViewModel.FillOrderEntry(mws, IsBidOrder, Price);
                if (mws == null)
                {
                    NorenStores.orderEntryViewModel.FillOrderEntry(IsBidOrder ? UFTConstants.BidType.BID : UFTConstants.BidType.ASK);
                }
                // The window's current view model is switched only after the fills, so it switches
                // to an entry that is already populated.
                NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.orderEntryViewModel);

                // In BLU mode both the default quantity and the caller's quantity are skipped,
                // leaving whatever the fills put in the quantity box.
                if (!NorenStores.orderEntryViewModel.IsBluMode)
                {
                    DataValidator.SetDefaultQty(IsBidOrder, 
                        NorenStores.NorenWindows.orderEntry.txtPrice, 
                        NorenStores.NorenWindows.orderEntry.txtLeg1Qty, mws, 
                        NorenStores.NorenWindows.orderEntryWindow, true, false);
                    // The caller's quantity is written after SetDefaultQty so it replaces the
                    // default; an empty string or the ZERO text keeps the default. Example:
                    // QtyorAmnt "25" leaves 25 in txtLeg1Qty whatever default was chosen.
                    if (!string.IsNullOrEmpty(QtyorAmnt) && QtyorAmnt != UI_Languages.ZERO)
                        NorenStores.NorenWindows.orderEntry.txtLeg1Qty.Text = QtyorAmnt;
                }
            }));

        }

        /// <summary>
        /// open the quick order entry page
        /// </summary>
        /// <param name="mws">market watch item</param>
        public static void InvokeQuickOrderPage(MarketWatchItem mws, bool IsBidOrder, bool IsFromKey, double Price, string QtyorAmnt)
        {
            // Compared with InvokeOrderPage1, block instruments return without opening anything,
            // OFS scrips are not sent to their own window, and there is no BLU-mode check, so the
            // default and caller quantities are always applied.
            if (!ExchangePref.IsTradableInstrument(mws?.ScripInfo?.InstrumentName))
            {
                UFT_Helper.ShowMessageBox(null, UI_Languages.WARNING, UI_Languages.Err_Invalid_Instrument + mws.ScripInfo.InstrumentName + UI_Languages.Err_Invalid_Not_Tradable_Instrument, NorenConstants.IconType.WARNING);
                return;
            }
            if (mws?.ScripInfo?.InstrumentName == UI_Languages.INS_BKTIC)
                return;

            NorenStores.NorenWindows.orderEntryWindow.LoadControl(NorenStores.NorenWindows.orderEntry);
            InvokeWindow(NorenStores.NorenWindows.orderEntryWindow, false, null);

            App.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                NorenStores.orderEntryViewModel.ResetOrderEntry(true);
                // A null item gives a side-only entry; otherwise there is one fill with side and
                // price, without the IsFromKey pass.
                if (mws != null)
                    NorenStores.orderEntryViewModel.FillOrderEntry(mws, IsBidOrder, Price);
                else
                    NorenStores.orderEntryViewModel.FillOrderEntry(IsBidOrder ? UFTConstants.BidType.BID : UFTConstants.BidType.ASK);
                NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.orderEntryViewModel);
                DataValidator.SetDefaultQty(IsBidOrder, NorenStores.NorenWindows.orderEntry.txtPrice, NorenStores.NorenWindows.orderEntry.txtLeg1Qty, mws,
                    NorenStores.NorenWindows.orderEntryWindow, true, false);
                if (!string.IsNullOrEmpty(QtyorAmnt) && QtyorAmnt != UI_Languages.ZERO)
                    NorenStores.NorenWindows.orderEntry.txtLeg1Qty.Text = QtyorAmnt;
            }));
        }

        /// <summary>
        /// open BL order entry from order book
        /// </summary>
        /// <param name="mws">order book item</param>
        public static void InvokeBLOrderPage(OrderBookItem mws, bool IsBid)
        {
            // Opens block entry from an order book row: the block control is loaded and the shared
            // window shown, then, after this method returns, the view model is put in BL mode and
            // filled from the row and the side.
            if (mws == null) return;

            NorenStores.NorenWindows.orderEntryWindow.LoadControl(NorenStores.NorenWindows.blockOrderEntry);
            InvokeWindow(NorenStores.NorenWindows.orderEntryWindow, false, null);

            App.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Fill the Data
                NorenStores.blockOrderEntryViewModel.SetFromBLMode(true);
                // BL mode and IsBLOrder are set before the fills, so the fills already run with BL
                // mode on.
                NorenStores.blockOrderEntryViewModel.IsBLOrder = true;
                NorenStores.blockOrderEntryViewModel.FillOrderEntry(mws);
                NorenStores.blockOrderEntryViewModel.FillOrderEntry(IsBid ? UFTConstants.BidType.BID : UFTConstants.BidType.ASK);
                NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.blockOrderEntryViewModel);
                // No default quantity is applied here; FocusPriceOrQty only chooses where the
                // cursor goes.
                DataValidator.FocusPriceOrQty(NorenStores.NorenWindows.blockOrderEntry.PriceBox, NorenStores.NorenWindows.blockOrderEntry.QuantityBox, NorenStores.NorenWindows.orderEntryWindow);
            }));

        }

        /// <summary>
        /// Line-book variant: unlike the deferred openers it fills the view model and makes it
        /// current synchronously, before loading the control and showing the window.
        /// SetFromBLMode(false) runs before the null check, so even a null row clears BL mode.
        /// </summary>
        public static void InvokeBLOrderPage(LineBookItem LB, bool IsBid)
        {
            NorenStores.blockOrderEntryViewModel.SetFromBLMode(false);
            if (LB == null) return;

            if (ExchangePref.IsTradableInstrument(LB.ScripInfo?.ScripInfo?.InstrumentName))
            {
                NorenStores.blockOrderEntryViewModel.FillOrderEntry(LB);
                NorenStores.blockOrderEntryViewModel.FillOrderEntry(IsBid ? UFTConstants.BidType.BID : UFTConstants.BidType.ASK);
                // FillDragedValues runs after the row and side fills, so the dragged values are
                // applied last.
                NorenStores.blockOrderEntryViewModel.FillDragedValues(LB);
                NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.blockOrderEntryViewModel);
                NorenStores.NorenWindows.orderEntryWindow.LoadControl(NorenStores.NorenWindows.blockOrderEntry);
                InvokeWindow(NorenStores.NorenWindows.orderEntryWindow, false, null);
                // FocusManager sets logical focus inside the block control's focus scope and
                // Keyboard.Focus sets keyboard focus; SelectAll then marks the existing text so
                // the next keystroke replaces it.
                System.Windows.Input.FocusManager.SetFocusedElement(NorenStores.NorenWindows.blockOrderEntry, NorenStores.NorenWindows.blockOrderEntry.QuantityBox);
                Keyboard.Focus(NorenStores.NorenWindows.blockOrderEntry.QuantityBox);
                NorenStores.NorenWindows.blockOrderEntry.QuantityBox.SelectAll();
            }
            else
            {
                UFT_Helper.ShowMessageBox(null, UI_Languages.WARNING, UI_Languages.Err_Invalid_Instrument + LB.ScripInfo.ScripInfo.InstrumentName + UI_Languages.Err_Invalid_Not_Tradable_Instrument, NorenConstants.IconType.WARNING);
            }
        }

        /// <summary>
        /// Market-watch variant for block orders: after the tradable check, an item whose exchange
        /// fails IsEqtInteropExch is refused with an error title and the exchange appended to the
        /// message. The exchange check runs only for a non-null item.
        /// </summary>
        public static void InvokeBLOrderPage(MarketWatchItem mws, bool IsBid, double Price, string QtyorAmnt)
        {
            if (!ExchangePref.IsTradableInstrument(mws?.ScripInfo?.InstrumentName))
            {
                UFT_Helper.ShowMessageBox(null, UI_Languages.WARNING, UI_Languages.Err_Invalid_Instrument + mws.ScripInfo.InstrumentName + UI_Languages.Err_Invalid_Not_Tradable_Instrument, NorenConstants.IconType.WARNING);
                return;
            }
            if (mws != null)
            {
                if (!ExchangePref.IsEqtInteropExch(mws?.Exchange))
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, UI_Languages.ERROR, UI_Languages.Err_Exch_Not_Supported + mws?.Exchange, NorenConstants.IconType.WARNING);
                    return;
                }
            }

            NorenStores.NorenWindows.orderEntryWindow.LoadControl(NorenStores.NorenWindows.blockOrderEntry);
            InvokeWindow(NorenStores.NorenWindows.orderEntryWindow, false, null);

            App.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                NorenStores.blockOrderEntryViewModel.SetFromBLMode(true);
                NorenStores.blockOrderEntryViewModel.IsBLOrder = true;
                if (mws != null)
                {
                    // On the BL exchange a non-block instrument is swapped for the block
                    // instrument of the same symbol found in scripsDb; this changes the captured
                    // variable inside the deferred callback, so SetDefaultQty also sees the
                    // swapped item.
                    if (mws.Exchange == UI_Languages.EXCH_BL && mws.ScripInfo.InstrumentName != UI_Languages.INS_BKTIC)
                    {
                        mws = NorenStores.scripsDb.FindScrip(mws.Exchange, mws.ScripInfo.SymbolName, null, UI_Languages.INS_BKTIC, null);
                    }
                    NorenStores.blockOrderEntryViewModel.FillOrderEntry(mws, IsBid, Price);
                }
                else
                {
                    NorenStores.blockOrderEntryViewModel.FillOrderEntry(IsBid ? UFTConstants.BidType.BID : UFTConstants.BidType.ASK);
                }
                NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.blockOrderEntryViewModel);
                DataValidator.SetDefaultQty(IsBid, NorenStores.NorenWindows.blockOrderEntry.PriceBox, NorenStores.NorenWindows.blockOrderEntry.QuantityBox, mws,
                    NorenStores.NorenWindows.orderEntryWindow, true, false);
                // As in InvokeOrderPage1, the caller's quantity replaces the default unless it is
                // empty or the ZERO text.
                if (!string.IsNullOrEmpty(QtyorAmnt) && QtyorAmnt != UI_Languages.ZERO)
                    NorenStores.NorenWindows.blockOrderEntry.QuantityBox.Text = QtyorAmnt;
            }));
        }

        /// <summary>
        /// open OFS order entry
        /// </summary>
        public static void InvokeOFSOrderPage(MarketWatchItem mws, bool IsBid, double Price, string QtyorAmnt)
        {
            // Shows the OFS window after only a view model reset, without the BeforeInvokeWindow
            // check the routed OFS opens make, and with no parameters for OnShowWindow.
            if (NorenStores.NorenWindows.ofsOrderEntry == null)
            {
                NorenStores.NorenWindows.ofsOrderEntry = new OFSOrderEntry();
            }
            NorenStores.ofsOrdEntryViewModel.ResetEntry();
            InvokeWindow(NorenStores.NorenWindows.ofsOrderEntry, false, null);
        }

        /// <summary>
        /// order entry from option chain, picks the in or out of the money leg
        /// </summary>
        public static void InvokeOrderPage1_OptChain(OpChainItem opItem, bool IsBid, bool bITM)
        {
            MarketWatchItem mwItem;
            // Picks one leg of an option chain row: with bITM the in-the-money leg, otherwise the
            // out-of-the-money one, both judged against the underlying's last traded price.
            if (opItem == null) return;

            mwItem = null;
            // The ITM test reads the call: strike <= LTP means the call is in the money, else the
            // put is. Example: strike 100, LTP 105 gives the call; strike 110 gives the put. The
            // OTM test reads the put: strike > LTP means the put is in the money, so the call is
            // taken; strike 110, LTP 105 gives the call, strike 100 the put. At strike equal to
            // LTP, ITM picks the call and OTM the put.
            if (bITM)
                mwItem = opItem.callScrip.ScripInfo.StrikePrice <= opItem.callScrip.UndScrip.LTP ? opItem.callScrip : opItem.putScrip;
            else
                mwItem = opItem.putScrip.ScripInfo.StrikePrice > opItem.putScrip.UndScrip.LTP ? opItem.callScrip : opItem.putScrip;

            if (!ExchangePref.IsTradableInstrument(mwItem?.ScripInfo?.InstrumentName))
            {
                UFT_Helper.ShowMessageBox(null, UI_Languages.WARNING, UI_Languages.Err_Invalid_Instrument + mwItem.ScripInfo.InstrumentName + UI_Languages.Err_Invalid_Not_Tradable_Instrument, NorenConstants.IconType.WARNING);
                return;
            }
            NorenStores.NorenWindows.orderEntryWindow.LoadControl(NorenStores.NorenWindows.orderEntry);
            InvokeWindow(NorenStores.NorenWindows.orderEntryWindow, false, null);

            App.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                NorenStores.orderEntryViewModel.ResetOrderEntry(true);
                // FillOptionChainEntry takes only the item and side; no price comes from the
                // caller in this path.
                NorenStores.orderEntryViewModel.FillOptionChainEntry(mwItem, IsBid);
                NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.orderEntryViewModel);
                DataValidator.SetDefaultQty(IsBid, NorenStores.NorenWindows.orderEntry.txtPrice, NorenStores.NorenWindows.orderEntry.txtLeg1Qty, mwItem,
                    NorenStores.NorenWindows.orderEntryWindow, true, false);
            }));
        }

        /// <summary>
        /// order entry from option chain for call or put
        /// </summary>
        public static void InvokeOrderPage1(OpChainItem opItem, bool IsBid, bool IsCall)
        {
            MarketWatchItem mwItem;
            // Same flow as the ITM/OTM picker, but the leg is chosen directly: IsCall gives the
            // call scrip, otherwise the put.
            if (opItem == null) return;

            mwItem = null;
            mwItem = IsCall ? opItem.callScrip : opItem.putScrip;

            if (!ExchangePref.IsTradableInstrument(mwItem?.ScripInfo?.InstrumentName))
            {
                UFT_Helper.ShowMessageBox(null, UI_Languages.WARNING, UI_Languages.Err_Invalid_Instrument + mwItem.ScripInfo.InstrumentName + UI_Languages.Err_Invalid_Not_Tradable_Instrument, NorenConstants.IconType.WARNING);
                return;
            }
            NorenStores.NorenWindows.orderEntryWindow.LoadControl(NorenStores.NorenWindows.orderEntry);
            InvokeWindow(NorenStores.NorenWindows.orderEntryWindow, false, null);

            App.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                NorenStores.orderEntryViewModel.ResetOrderEntry(true);
                NorenStores.orderEntryViewModel.FillOptionChainEntry(mwItem, IsBid);
                NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.orderEntryViewModel);
                DataValidator.SetDefaultQty(IsBid, NorenStores.NorenWindows.orderEntry.txtPrice, NorenStores.NorenWindows.orderEntry.txtLeg1Qty, mwItem,
                    NorenStores.NorenWindows.orderEntryWindow, true, false);
            }));
        }

        /// <summary>
        /// open order entry page1 from order book
        /// </summary>
        /// <param name="obItem">order book item</param>
        public static void InvokeOrderPage1(OrderBookItem obItem, bool IsBid, bool IsFromKey, bool isModify)
        {
            // Order book variant: a row with the block instrument goes to the block page, a row on
            // the OFS exchange to the OFS window with the row as its parameter, and everything
            // else to standard entry. The instrument and exchange are read from the row itself,
            // not from a market watch item.
            if (obItem == null) return;

            if (obItem?.Instr == UI_Languages.INS_BKTIC)
            {
                InvokeBLOrderPage(obItem, IsBid);
                return;
            }
            if (obItem?.Exchange == UI_Languages.INS_OFS)
            {
                if (NorenStores.NorenWindows.ofsOrderEntry == null)
                {
                    NorenStores.NorenWindows.ofsOrderEntry = new OFSOrderEntry();
                }
                NorenStores.ofsOrdEntryViewModel.ResetEntry();
                object[] oParam = new object[] { obItem };
                if (!NorenStores.NorenWindows.ofsOrderEntry.BeforeInvokeWindow(oParam))
                    return;
                InvokeWindow(NorenStores.NorenWindows.ofsOrderEntry, false, oParam);
                return;
            }
            NorenStores.NorenWindows.orderEntryWindow.LoadControl(NorenStores.NorenWindows.orderEntry);
            InvokeWindow(NorenStores.NorenWindows.orderEntryWindow, false, null);

            App.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                NorenStores.orderEntryViewModel.ResetOrderEntry(true);
                // Three fills in a fixed order: the row's scrip, the row's order values, then the
                // side from IsBid; SetEditMode(false, false) comes after all of them.
                NorenStores.orderEntryViewModel.FillOrderEntry(obItem.mwItem, IsFromKey);
                NorenStores.orderEntryViewModel.FillOrderEntry(obItem);
                NorenStores.orderEntryViewModel.FillOrderEntry(IsBid ? UFTConstants.BidType.BID : UFTConstants.BidType.ASK);
                NorenStores.orderEntryViewModel.SetEditMode(false, false);
                NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.orderEntryViewModel);
                // No default quantity is applied; only the focus target is chosen.
                DataValidator.FocusPriceOrQty(NorenStores.NorenWindows.orderEntry.txtPrice, NorenStores.NorenWindows.orderEntry.txtLeg1Qty, NorenStores.NorenWindows.orderEntryWindow);
            }));
        }

        /// <summary>
        /// open order entry page1 from holdings
        /// </summary>
        public static void InvokeOrderPage1(HoldingsItem hItem, bool IsBid, string strQty)
        {
            // Holdings variant: the view model is reset and filled before the window is shown, and
            // a false result from the holdings fill stops here, so that holding never opens the
            // window; the reset has already happened by then.
            if (hItem == null) return;

            NorenStores.orderEntryViewModel.ResetOrderEntry(true);
            // The cast selects the MarketWatchItem overload of FillOrderEntry for the null
            // argument.
            NorenStores.orderEntryViewModel.FillOrderEntry((MarketWatchItem)null, false);
            if (!NorenStores.orderEntryViewModel.FillOrderEntry(hItem, IsBid, strQty))
                return;

            NorenStores.NorenWindows.orderEntryWindow.LoadControl(NorenStores.NorenWindows.orderEntry);
            InvokeWindow(NorenStores.NorenWindows.orderEntryWindow, false, null);

            App.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Only the side and the window's current view model are set in the deferred
                // callback; everything else was filled above.
                NorenStores.orderEntryViewModel.FillOrderEntry(IsBid ? UFTConstants.BidType.BID : UFTConstants.BidType.ASK);
                NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.orderEntryViewModel);
                DataValidator.FocusPriceOrQty(NorenStores.NorenWindows.orderEntry.txtPrice, NorenStores.NorenWindows.orderEntry.txtLeg1Qty, NorenStores.NorenWindows.orderEntryWindow);
            }));
        }

        /// <summary>
        /// open order entry page1 from trade book
        /// </summary>
        public static void InvokeOrderPage1(FillBookItem fbItem, bool IsBid, string strQty)
        {
            // Trade book variant: both the row and its ScripInfo must be present, and all filling
            // is deferred to the callback.
            if (fbItem == null) return;
            if (fbItem.ScripInfo == null) return;

            NorenStores.NorenWindows.orderEntryWindow.LoadControl(NorenStores.NorenWindows.orderEntry);
            InvokeWindow(NorenStores.NorenWindows.orderEntryWindow, false, null);

            App.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                NorenStores.orderEntryViewModel.ResetOrderEntry(true);
                NorenStores.orderEntryViewModel.FillOrderEntry((MarketWatchItem)null, false);
                NorenStores.orderEntryViewModel.FillOrderEntry(fbItem, IsBid);
                NorenStores.orderEntryViewModel.FillOrderEntry(IsBid ? UFTConstants.BidType.BID : UFTConstants.BidType.ASK);
                NorenStores.orderEntryViewModel.SetEditMode(false, false);
                NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.orderEntryViewModel);
                // SetDefaultQty gets the row's ScripInfo, with false as its sixth argument where
                // the market watch openers pass true.
                DataValidator.SetDefaultQty(IsBid, NorenStores.NorenWindows.orderEntry.txtPrice, NorenStores.NorenWindows.orderEntry.txtLeg1Qty, fbItem.ScripInfo,
                    NorenStores.NorenWindows.orderEntryWindow, false, false);
            }));
        }

        /// <summary>
        /// open order entry page1 from positions
        /// </summary>
        public static void InvokeOrderPage1(PositionsItem posItem, bool IsBid, string strQty)
        {
            // Positions variant: the position and its market watch item must both be present.
            if (posItem == null) return;
            if (posItem.mwItem == null) return;

            NorenStores.NorenWindows.orderEntryWindow.LoadControl(NorenStores.NorenWindows.orderEntry);
            InvokeWindow(NorenStores.NorenWindows.orderEntryWindow, false, null);
            // The scrip is resolved through GetPositionScrip before queuing, so the fill and
            // SetDefaultQty use the mapped exchange's scrip when the position's segment has a
            // mapping.
            MarketWatchItem mwItem = GetPositionScrip(posItem);

            App.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                NorenStores.orderEntryViewModel.ResetOrderEntry(true);
                NorenStores.orderEntryViewModel.FillOrderEntry((MarketWatchItem)null, false);
                NorenStores.orderEntryViewModel.FillOrderEntry(posItem, IsBid, mwItem);
                NorenStores.orderEntryViewModel.FillOrderEntry(IsBid ? UFTConstants.BidType.BID : UFTConstants.BidType.ASK);
                NorenStores.orderEntryViewModel.SetEditMode(false, false);
                NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.orderEntryViewModel);
                DataValidator.SetDefaultQty(IsBid, NorenStores.NorenWindows.orderEntry.txtPrice, NorenStores.NorenWindows.orderEntry.txtLeg1Qty, mwItem,
                    NorenStores.NorenWindows.orderEntryWindow, false, false);
            }));
        }

        /// <summary>
        /// Line-book order entry, run synchronously: ResetOrderEntry(false) happens before the null
        /// check and the scrip fill before the tradable check, so both still run for rows that are
        /// then rejected. For tradable rows the view model is filled and made current before the
        /// window is shown, and FinishViewModelLoading follows it.
        /// </summary>
        public static void InvokeOrderPage1(LineBookItem LB, bool IsBid, bool isRegular)
        {
            //Or Pg-1
            NorenStores.orderEntryViewModel.ResetOrderEntry(false);
            if (LB == null) return;

            NorenStores.orderEntryViewModel.FillOrderEntry(LB.ScripInfo, isRegular);

            if (ExchangePref.IsTradableInstrument(LB.ScripInfo?.ScripInfo?.InstrumentName))
            {
                NorenStores.orderEntryViewModel.FillOrderEntry(LB);
                NorenStores.orderEntryViewModel.FillDragedValues(LB);
                NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.orderEntryViewModel);
                NorenStores.NorenWindows.orderEntryWindow.LoadControl(NorenStores.NorenWindows.orderEntry);
                InvokeWindow(NorenStores.NorenWindows.orderEntryWindow, false, null);

                NorenStores.orderEntryViewModel.FinishViewModelLoading();
                // This SetDefaultQty overload takes the line-book row instead of a scrip, with no
                // flags.
                DataValidator.SetDefaultQty(IsBid, NorenStores.NorenWindows.orderEntry.txtPrice, NorenStores.NorenWindows.orderEntry.txtLeg1Qty, LB, NorenStores.NorenWindows.orderEntryWindow);
            }
            else
            {
                UFT_Helper.ShowMessageBox(null, UI_Languages.WARNING, UI_Languages.Err_Invalid_Instrument + LB.ScripInfo.ScripInfo.InstrumentName + UI_Languages.Err_Invalid_Not_Tradable_Instrument, NorenConstants.IconType.WARNING);
            }


        }
        /// <summary>
        /// Block variant for line-book rows: SetFromBLMode(false) runs first, even for a null row.
        /// Dragged values and side go in before the row fill, and the window title is taken from
        /// the block view model before the window is shown.
        /// </summary>
        public static void InvokeOrderPage1_BLU(LineBookItem LBItem, bool IsBidOrder, bool isNewBLUOrder)
        {
            //Or Pg-1
            NorenStores.blockOrderEntryViewModel.SetFromBLMode(false);
            if (LBItem == null) return;

            if (ExchangePref.IsTradableInstrument(LBItem.ScripInfo?.ScripInfo?.InstrumentName))
            {
                NorenStores.blockOrderEntryViewModel.FillDragedValues(LBItem);
                NorenStores.blockOrderEntryViewModel.FillDragedValues(IsBidOrder ? UFTConstants.BidType.BID : UFTConstants.BidType.ASK);
                NorenStores.blockOrderEntryViewModel.FillOrderEntry(LBItem);
                NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.blockOrderEntryViewModel);
                NorenStores.NorenWindows.orderEntryWindow.LoadControl(NorenStores.NorenWindows.blockOrderEntry);
                NorenStores.orderEntryWindowViewModel.SetTitle(NorenStores.blockOrderEntryViewModel.OrderEntryTitle);
                InvokeWindow(NorenStores.NorenWindows.orderEntryWindow, false, null);
                NorenStores.blockOrderEntryViewModel.FinishViewModelLoading();
                DataValidator.SetDefaultQty(IsBidOrder, NorenStores.NorenWindows.blockOrderEntry.PriceBox, NorenStores.NorenWindows.blockOrderEntry.QuantityBox, LBItem, NorenStores.NorenWindows.orderEntryWindow);
            }
            else
            {
                UFT_Helper.ShowMessageBox(null, UI_Languages.WARNING, UI_Languages.Err_Invalid_Instrument + LBItem.ScripInfo.ScripInfo.InstrumentName + UI_Languages.Err_Invalid_Not_Tradable_Instrument, NorenConstants.IconType.WARNING);
            }
        }

        /// <summary>
        /// multileg order entry
        /// </summary>
        /// <param name="LBItem"></param>
        /// <param name="IsBidOrder"></param>
        /// <param name="isNewBLUOrder"></param>
        /// <param name="isBLOrder"></param>
        public static void InvokeOrderPage1_BLU(LineBookItem LBItem, bool IsBidOrder, bool isNewBLUOrder, bool isBLOrder)
        {
            //Or Pg-1
            NorenStores.bluOrderEntryViewModel.SetFromBLMode(false);
            // Multi-leg entry from a line-book row: IsBLOrder comes from the caller and is set
            // before the fill. The window is shown before FinishViewModelLoading, and the default
            // quantity goes through the overload that takes the scrip, product, price and
            // close-flag controls of the BLU control.
            if (LBItem == null) return;
            if (ExchangePref.IsTradableInstrument(LBItem?.ScripInfo?.ScripInfo?.InstrumentName))
            {
                NorenStores.bluOrderEntryViewModel.IsBLOrder = isBLOrder;
                NorenStores.bluOrderEntryViewModel.FillOrderEntry(LBItem);
                NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.bluOrderEntryViewModel);
                NorenStores.NorenWindows.orderEntryWindow.LoadControl(NorenStores.NorenWindows.bluOrderEntry);
                InvokeWindow(NorenStores.NorenWindows.orderEntryWindow, false, null);
                NorenStores.bluOrderEntryViewModel.FinishViewModelLoading();
                BluOrderEntry boe = NorenStores.NorenWindows.bluOrderEntry;
                DataValidator.SetDefaultQty(IsBidOrder, boe.txtScrip, boe.txtcboProdCode, boe.txtPrice, boe.chkMarkCloseOrderFlag, LBItem, boe);
            }
            else
            {
                UFT_Helper.ShowMessageBox(null, UI_Languages.WARNING, UI_Languages.Err_Invalid_Instrument + LBItem.ScripInfo.ScripInfo.InstrumentName + UI_Languages.Err_Invalid_Not_Tradable_Instrument, NorenConstants.IconType.WARNING);
            }
        }

        /// <summary>
        /// BLU entry from market watch: a null item skips the tradable check and opens the entry
        /// with only the side. The view model is made current and the window shown before the
        /// synchronous fills, and focus ends in the price box with its text selected.
        /// </summary>
        public static void InvokeOrderPage1_BLU( MarketWatchItem mItem, bool IsBidAction, bool IsFromKey)
        {
            //Or Pg-1
            NorenStores.bluOrderEntryViewModel?.SetFromBLMode(true);
            if (mItem != null)
            {
                if (!ExchangePref.IsTradableInstrument(mItem.ScripInfo?.InstrumentName))
                {
                    UFT_Helper.ShowMessageBox(null, UI_Languages.WARNING, UI_Languages.Err_Invalid_Instrument + mItem.ScripInfo.InstrumentName + UI_Languages.Err_Invalid_Not_Tradable_Instrument, NorenConstants.IconType.WARNING);
                    return;
                }
            }

            NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.bluOrderEntryViewModel);
            NorenStores.NorenWindows.orderEntryWindow.LoadControl(NorenStores.NorenWindows.bluOrderEntry);
            InvokeWindow(NorenStores.NorenWindows.orderEntryWindow, false, null);
            NorenStores.bluOrderEntryViewModel.FillOrderEntry(mItem, IsBidAction);
            NorenStores.bluOrderEntryViewModel.FillOrderEntry(IsBidAction ? UFTConstants.BidType.BID : UFTConstants.BidType.ASK);
            System.Windows.Input.FocusManager.SetFocusedElement(NorenStores.NorenWindows.bluOrderEntry, NorenStores.NorenWindows.bluOrderEntry.txtPrice);
            Keyboard.Focus(NorenStores.NorenWindows.bluOrderEntry.txtPrice);
            NorenStores.NorenWindows.bluOrderEntry.txtPrice.SelectAll();

        }

        /// <summary>
        /// conditional order entry from market watch
        /// </summary>
        public static void InvokeConditionalOrderPage(MarketWatchItem mws, bool IsBid)
        {
            // Conditional orders: for a non-null item the checks run in order tradable, non-empty
            // UniqueKey, then OptionType not equal to OPT_TYPE_NA, each with its own warning. A
            // null item opens an empty entry with only IsBuy set.
            if (mws != null)
            {
                if (!ExchangePref.IsTradableInstrument(mws.ScripInfo?.InstrumentName))
                {
                    UFT_Helper.ShowMessageBox(null, UI_Languages.WARNING, UI_Languages.Err_Invalid_Instrument + mws.ScripInfo.InstrumentName + UI_Languages.Err_Invalid_Not_Tradable_Instrument, NorenConstants.IconType.WARNING);
                    return;
                }
                if (string.IsNullOrEmpty(mws.ScripInfo.UniqueKey))
                {
                    UFT_Helper.ShowMessageBox(null, UI_Languages.WARNING, UI_Languages.Err_Invalid_UniqueKey, NorenConstants.IconType.WARNING);
                    return;
                }
                if (mws.ScripInfo.OptionType == UI_Languages.OPT_TYPE_NA)
                {
                    UFT_Helper.ShowMessageBox(null, UI_Languages.WARNING, UI_Languages.Err_Option_Not_Supported, NorenConstants.IconType.WARNING);
                    return;
                }
            }
            NorenStores.NorenWindows.orderEntryWindow.LoadControl(NorenStores.NorenWindows.triggerOrderEntryWin);
            InvokeWindow(NorenStores.NorenWindows.orderEntryWindow, false, null);

            App.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                NorenStores.triggerOrderEntryViewModel.ClearEntryItems(true);
                if (mws == null)
                    NorenStores.triggerOrderEntryViewModel.IsBuy = IsBid;
                else
                    NorenStores.triggerOrderEntryViewModel.PopulateEntryWindow(mws, IsBid);
                NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.triggerOrderEntryViewModel);
                // SetDefaultQty gets the item even when it is null; the price and quantity boxes
                // are those of the trigger control.
                DataValidator.SetDefaultQty(IsBid, NorenStores.NorenWindows.triggerOrderEntryWin.PriceBox, NorenStores.NorenWindows.triggerOrderEntryWin.QuantityBox, mws,
                    NorenStores.NorenWindows.orderEntryWindow, true, false);
            }));
        }

        /// <summary>
        /// conditional order entry from order book
        /// </summary>
        public static void InvokeConditionalOrderPage(OrderBookItem obItem, bool IsBid)
        {
            // Order book conditional: the UniqueKey and OptionType checks apply only when the row
            // has a market watch item, and no tradable check is made here.
            if (obItem == null) return;

            if (obItem.mwItem != null)
            {
                if (string.IsNullOrEmpty(obItem.mwItem.ScripInfo.UniqueKey))
                {
                    UFT_Helper.ShowMessageBox(null, UI_Languages.WARNING, UI_Languages.Err_Invalid_UniqueKey, NorenConstants.IconType.WARNING);
                    return;
                }
                if (obItem.mwItem.ScripInfo.OptionType == UI_Languages.OPT_TYPE_NA)
                {
                    UFT_Helper.ShowMessageBox(null, UI_Languages.WARNING, UI_Languages.Err_Option_Not_Supported, NorenConstants.IconType.WARNING);
                    return;
                }
            }
            NorenStores.NorenWindows.orderEntryWindow.LoadControl(NorenStores.NorenWindows.triggerOrderEntryWin);
            InvokeWindow(NorenStores.NorenWindows.orderEntryWindow, false, null);

            App.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                NorenStores.triggerOrderEntryViewModel.ClearEntryItems(true);
                NorenStores.triggerOrderEntryViewModel.PopulateEntryWindow(obItem.mwItem, IsBid);
                // IsBuy is assigned after PopulateEntryWindow, so IsBid decides the final side
                // whatever the population set.
                NorenStores.triggerOrderEntryViewModel.IsBuy = IsBid;
                NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.triggerOrderEntryViewModel);
                DataValidator.SetDefaultQty(IsBid, NorenStores.NorenWindows.triggerOrderEntryWin.PriceBox, NorenStores.NorenWindows.triggerOrderEntryWin.QuantityBox, obItem.mwItem,
                    NorenStores.NorenWindows.orderEntryWindow, true, false);
            }));
        }

        /// <summary>
        /// cover order entry from market watch
        /// </summary>
        public static void InvokeCOOrderPage(MarketWatchItem mws, bool IsBid, double Price, double TrigPrice)
        {
            // Cover order from market watch: after the tradable check, an item with OptionType
            // OPT_TYPE_NA is not refused but dropped to null, so the window opens with only the
            // side and the default quantity lookup gets null.
            if (!ExchangePref.IsTradableInstrument(mws?.ScripInfo?.InstrumentName))
            {
                UFT_Helper.ShowMessageBox(null, UI_Languages.WARNING, UI_Languages.Err_Invalid_Instrument + mws.ScripInfo.InstrumentName + UI_Languages.Err_Invalid_Not_Tradable_Instrument, NorenConstants.IconType.WARNING);
                return;
            }
            if (mws != null)
            {
                if (mws.ScripInfo?.OptionType == UI_Languages.OPT_TYPE_NA)
                    mws = null;
            }
            NorenStores.NorenWindows.orderEntryWindow.LoadControl(NorenStores.NorenWindows.coverOrderEntry);
            InvokeWindow(NorenStores.NorenWindows.orderEntryWindow, false, null);

            App.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                NorenStores.coverOrderEntryViewModel.ClearCOEData();
                if (mws != null)
                    NorenStores.coverOrderEntryViewModel.SetupOrder(mws, IsBid, Price, TrigPrice);
                else
                    NorenStores.coverOrderEntryViewModel.IsBuy = IsBid;
                NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.coverOrderEntryViewModel);
                DataValidator.SetDefaultQty(IsBid, NorenStores.NorenWindows.coverOrderEntry.txtPrice, NorenStores.NorenWindows.coverOrderEntry.txtQty, mws,
                    NorenStores.NorenWindows.orderEntryWindow, true, false);
            }));
        }

        /// <summary>
        /// cover order entry from positions
        /// </summary>
        public static void InvokeCOOrderPage(PositionsItem posItem, bool IsBid, double Price, double TrigPrice)
        {
            // Cover order from positions: the tradable check reads the position's market watch
            // item, while the scrip used for setup and default quantity comes from
            // GetPositionScrip before queuing.
            if (!ExchangePref.IsTradableInstrument(posItem?.mwItem.ScripInfo?.InstrumentName))
            {
                UFT_Helper.ShowMessageBox(null, UI_Languages.WARNING, UI_Languages.Err_Invalid_Instrument + posItem.mwItem.ScripInfo.InstrumentName + UI_Languages.Err_Invalid_Not_Tradable_Instrument, NorenConstants.IconType.WARNING);
                return;
            }
            NorenStores.NorenWindows.orderEntryWindow.LoadControl(NorenStores.NorenWindows.coverOrderEntry);
            InvokeWindow(NorenStores.NorenWindows.orderEntryWindow, false, null);
            MarketWatchItem mwItem = GetPositionScrip(posItem);

            App.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                NorenStores.coverOrderEntryViewModel.ClearCOEData();
                if (posItem != null)
                    NorenStores.coverOrderEntryViewModel.SetupOrder(posItem, IsBid, Price, TrigPrice, mwItem);
                else
                    NorenStores.coverOrderEntryViewModel.IsBuy = IsBid;
                NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.coverOrderEntryViewModel);
                DataValidator.SetDefaultQty(IsBid, NorenStores.NorenWindows.coverOrderEntry.txtPrice, NorenStores.NorenWindows.coverOrderEntry.txtQty, mwItem,
                    NorenStores.NorenWindows.orderEntryWindow, false, false);
            }));
        }

        /// <summary>
        /// cover order entry from order book
        /// </summary>
        public static void InvokeCOOrderPage(OrderBookItem obItem, bool IsBid)
        {
            // Order book cover order: a row whose item has OptionType OPT_TYPE_NA returns silently
            // with no message, where the market watch variant opens an empty entry.
            if (obItem == null) return;

            if (obItem.mwItem != null)
            {
                if (obItem.mwItem.ScripInfo?.OptionType == UI_Languages.OPT_TYPE_NA)
                    return;
            }
            NorenStores.NorenWindows.orderEntryWindow.LoadControl(NorenStores.NorenWindows.coverOrderEntry);
            InvokeWindow(NorenStores.NorenWindows.orderEntryWindow, false, null);

            App.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                NorenStores.coverOrderEntryViewModel.ClearCOEData();
                NorenStores.coverOrderEntryViewModel.SetupOrder(obItem);
                // IsBuy is set after SetupOrder, so IsBid decides the side.
                NorenStores.coverOrderEntryViewModel.IsBuy = IsBid;
                NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.coverOrderEntryViewModel);
                DataValidator.FocusPriceOrQty(NorenStores.NorenWindows.coverOrderEntry.txtPrice, NorenStores.NorenWindows.coverOrderEntry.txtQty, NorenStores.NorenWindows.orderEntryWindow);
            }));
        }

        /// <summary>
        /// bracket order entry from market watch
        /// </summary>
        public static void InvokeBOOrderPage(MarketWatchItem mws, bool IsBid, double Price, double dTarget, double dStopLoss)
        {
            // Bracket order from market watch follows the cover order opener: items with
            // OPT_TYPE_NA are dropped to null and the entry opens with only the side.
            if (!ExchangePref.IsTradableInstrument(mws?.ScripInfo?.InstrumentName))
            {
                UFT_Helper.ShowMessageBox(null, UI_Languages.WARNING, UI_Languages.Err_Invalid_Instrument + mws.ScripInfo.InstrumentName + UI_Languages.Err_Invalid_Not_Tradable_Instrument, NorenConstants.IconType.WARNING);
                return;
            }
            if (mws != null)
            {
                if (mws.ScripInfo?.OptionType == UI_Languages.OPT_TYPE_NA)
                    mws = null;
            }
            NorenStores.NorenWindows.orderEntryWindow.LoadControl(NorenStores.NorenWindows.bracketOrderEntry);
            InvokeWindow(NorenStores.NorenWindows.orderEntryWindow, false, null);

            App.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                NorenStores.bracketOrderEntryViewModel.ResetFields();
                // ResetDefaultValue is passed the stop-loss before the target, the reverse of this
                // method's parameter order.
                if (mws != null)
                    NorenStores.bracketOrderEntryViewModel.ResetDefaultValue(mws, IsBid, Price, dStopLoss, dTarget);
                else
                    NorenStores.bracketOrderEntryViewModel.ResetDefaultValue(IsBid ? UFTConstants.UT_BUY_SELL.BUY : UFTConstants.UT_BUY_SELL.SELL);
                NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.bracketOrderEntryViewModel);
                DataValidator.SetDefaultQty(IsBid, NorenStores.NorenWindows.bracketOrderEntry.UTF_Price, NorenStores.NorenWindows.bracketOrderEntry.qtyTxtBox, mws,
                    NorenStores.NorenWindows.orderEntryWindow, true, false);
            }));
        }

        /// <summary>
        /// bracket order entry from positions
        /// </summary>
        public static void InvokeBOOrderPage(PositionsItem posItem, bool IsBid, double Price, double dTarget, double dStopLoss)
        {
            // The tradable check reads the position's market watch item; FillPosData and the
            // default quantity use the scrip from GetPositionScrip, and FillPosData also gets the
            // stop-loss before the target.
            if (!ExchangePref.IsTradableInstrument(posItem.mwItem?.ScripInfo?.InstrumentName))
            {
                UFT_Helper.ShowMessageBox(null, UI_Languages.WARNING, UI_Languages.Err_Invalid_Instrument + posItem.mwItem.ScripInfo.InstrumentName + UI_Languages.Err_Invalid_Not_Tradable_Instrument, NorenConstants.IconType.WARNING);
                return;
            }
            NorenStores.NorenWindows.orderEntryWindow.LoadControl(NorenStores.NorenWindows.bracketOrderEntry);
            InvokeWindow(NorenStores.NorenWindows.orderEntryWindow, false, null);
            MarketWatchItem mwItem = GetPositionScrip(posItem);

            App.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                NorenStores.bracketOrderEntryViewModel.ResetFields();
                if (posItem != null)
                    NorenStores.bracketOrderEntryViewModel.FillPosData(posItem, IsBid, Price, dStopLoss, dTarget, mwItem);
                else
                    NorenStores.bracketOrderEntryViewModel.ResetDefaultValue(IsBid ? UFTConstants.UT_BUY_SELL.BUY : UFTConstants.UT_BUY_SELL.SELL);
                NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.bracketOrderEntryViewModel);
                DataValidator.SetDefaultQty(IsBid, NorenStores.NorenWindows.bracketOrderEntry.UTF_Price, NorenStores.NorenWindows.bracketOrderEntry.qtyTxtBox, mwItem,
                    NorenStores.NorenWindows.orderEntryWindow, false, false);
            }));
        }

        /// <summary>
        /// bracket order entry from order book
        /// </summary>
        public static void InvokeBOOrderPage(OrderBookItem obItem, bool IsBid)
        {
            // Order book bracket order: a row with an OPT_TYPE_NA item returns silently. The side
            // is applied by a second ResetDefaultValue call after the row one.
            if (obItem == null) return;

            if (obItem.mwItem != null)
            {
                if (obItem.mwItem.ScripInfo?.OptionType == UI_Languages.OPT_TYPE_NA)
                    return;
            }
            NorenStores.NorenWindows.orderEntryWindow.LoadControl(NorenStores.NorenWindows.bracketOrderEntry);
            InvokeWindow(NorenStores.NorenWindows.orderEntryWindow, false, null);

            App.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                NorenStores.bracketOrderEntryViewModel.ResetFields();
                NorenStores.bracketOrderEntryViewModel.ResetDefaultValue(obItem);
                NorenStores.bracketOrderEntryViewModel.ResetDefaultValue(IsBid ? UFTConstants.UT_BUY_SELL.BUY : UFTConstants.UT_BUY_SELL.SELL);
                NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.bracketOrderEntryViewModel);
                DataValidator.FocusPriceOrQty(NorenStores.NorenWindows.bracketOrderEntry.UTF_Price, NorenStores.NorenWindows.bracketOrderEntry.qtyTxtBox, NorenStores.NorenWindows.orderEntryWindow);
            }));
        }

        /// <summary>
        /// after market order entry from market watch
        /// </summary>
        public static void InvokeAmoOrderPage(MarketWatchItem mws, bool IsBid, bool IsAMO, double Price)
        {
            // AMO entry: for a non-null item the tradable check runs and OPT_TYPE_NA items are
            // refused with Err_Option_Not_Allowed; a null item opens an entry with only the side.
            if (mws != null)
            {
                if (!ExchangePref.IsTradableInstrument(mws.ScripInfo?.InstrumentName))
                {
                    UFT_Helper.ShowMessageBox(null, UI_Languages.WARNING, UI_Languages.Err_Invalid_Instrument + mws.ScripInfo.InstrumentName + UI_Languages.Err_Invalid_Not_Tradable_Instrument, NorenConstants.IconType.WARNING);
                    return;
                }
                if (mws.ScripInfo?.OptionType == UI_Languages.OPT_TYPE_NA)
                {
                    UFT_Helper.ShowMessageBox(null, UI_Languages.WARNING, UI_Languages.Err_Option_Not_Allowed, NorenConstants.IconType.WARNING);
                    return;
                }
            }
            NorenStores.NorenWindows.orderEntryWindow.LoadControl(NorenStores.NorenWindows.orderEntry);
            InvokeWindow(NorenStores.NorenWindows.orderEntryWindow, false, null);

            App.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                NorenStores.orderEntryViewModel.ResetOrderEntry(true);
                if (mws != null)
                    NorenStores.orderEntryViewModel.FillOrderEntry(mws, IsBid, Price);
                else
                    NorenStores.orderEntryViewModel.FillOrderEntry(IsBid ? UFTConstants.BidType.BID : UFTConstants.BidType.ASK);
                // IsAMO is assigned after the reset and the fill, so the flag passed in is what
                // stays set.
                NorenStores.orderEntryViewModel.IsAMO = IsAMO;
                NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.orderEntryViewModel);
                DataValidator.SetDefaultQty(IsBid, NorenStores.NorenWindows.orderEntry.txtPrice, NorenStores.NorenWindows.orderEntry.txtLeg1Qty, mws,
                    NorenStores.NorenWindows.orderEntryWindow, true, false);
            }));
        }

        /// <summary>
        /// order entry for alerts  
        /// </summary>
        /// <param name="scrpAItem">alert item</param>
        /// <param name="IsBidAction">is BUY Order</param>
        public static void InvokeAmoOrderPage(ScripAlItems scrpAItem, bool IsBidAction, bool IsAMO, double Price)
        {
            // Alert variant: the tradable check reads the alert's mwitem2. The reset passes false,
            // and IsAMO is set before the fill, the reverse of the market watch variant.
            if (!ExchangePref.IsTradableInstrument(scrpAItem?.mwitem2?.ScripInfo?.InstrumentName))
            {
                UFT_Helper.ShowMessageBox(null, UI_Languages.WARNING, UI_Languages.Err_Invalid_Instrument + scrpAItem.mwitem2.ScripInfo.InstrumentName + 
                    UI_Languages.Err_Invalid_Not_Tradable_Instrument, NorenConstants.IconType.WARNING);
                return;
            }
            NorenStores.NorenWindows.orderEntryWindow.LoadControl(NorenStores.NorenWindows.orderEntry);
            InvokeWindow(NorenStores.NorenWindows.orderEntryWindow, false, null);

            App.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                NorenStores.orderEntryViewModel.ResetOrderEntry(false);
                NorenStores.orderEntryViewModel.IsAMO = IsAMO;
                if (scrpAItem != null)
                    NorenStores.orderEntryViewModel.FillOrderEntry(scrpAItem, IsBidAction, Price);
                else
                    NorenStores.orderEntryViewModel.FillOrderEntry(IsBidAction ? UFTConstants.BidType.BID : UFTConstants.BidType.ASK);
                NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.orderEntryViewModel);
                DataValidator.SetDefaultQty(IsBidAction, NorenStores.NorenWindows.orderEntry.txtPrice, NorenStores.NorenWindows.orderEntry.txtLeg1Qty, scrpAItem.mwitem2,
                    NorenStores.NorenWindows.orderEntryWindow, true, false);
            }));

        }

        /// <summary>
        /// scrip properties window
        /// </summary>
        /// <param name="mws">market watch item</param>
        public static void InvokeWindow_ScripProperties(MarketWatchItem mws)
        {
            // A null item only shows a select-a-scrip warning.
            if (mws == null)
            {
                UFT_Helper.ShowMessageBox(null, UI_Languages.WARNING, UI_Languages.Err_Select_Scrip, NorenConstants.IconType.WARNING);
                return;
            }
            // OFS scrips open through the global command OpenWindow with the item, not through the
            // property window below.
            if (mws.Exchange == UI_Languages.INS_OFS)
            {
                NorenStores.uft_GCommands.OpenWindow(UI_Languages.OFS_SCRIP_INFO, new object[] { mws });
                return;
            }
            // The property window is created once; each call loads the new item into the view
            // model and calls UpdtTimerSyncCtrlH before showing.
            if (NorenStores.NorenWindows.scripProperties == null)
            {
                NorenStores.NorenWindows.scripProperties = new ScripProperties();
            }
            if (mws != null)
            {
                NorenStores.scripPropertiesViewModel.updtScrip(mws);
                NorenStores.scripPropertiesViewModel.UpdtTimerSyncCtrlH();
            }
            InvokeWindow(NorenStores.NorenWindows.scripProperties, false, null);
        }
        #endregion

        #region Chart Invokers

        /// <summary>
        /// show charts window
        /// </summary>
        /// <param name="mktWatchItem">market watch parameter</param>
        public static void InvokeChart(MarketWatchItem mktWatchItem)
        {
            // Each exchange and trading symbol gets its own chart panel; the caption built below,
            // upper-cased, is the key into HashdocWindow, so a second call for the same pair
            // restores the existing panel and only hands it the new item.
            if (mktWatchItem == null) return;

            WebCharts wins = null;

            // fix for same script charts on separate tabs
            string strCaption = UI_Languages.UI_Charts + mktWatchItem.Exchange + UI_Languages.ARROW_SMBOL + mktWatchItem.Trading_Symbol;

            try
            {
                // pvs is the main window's dock layout manager; a null main window throws here and
                // ends in the catch below.
                UFT_DockLayoutManager dlv = NorenStores.NorenWindows.mainWindow.pvs;

                if (!NorenStores.HashdocWindow.ContainsKey(strCaption.ToUpper()))
                {
                    // Whitespace is removed for the serialization ID, e.g. "Chart NSE" becomes
                    // "ChartNSE", and the result is upper-cased into the ID the layout serializer
                    // stores the panel under.
                    string strname = System.Text.RegularExpressions.Regex.Replace(strCaption, @"\s", string.Empty);
                    //new object create
                    wins = new WebCharts();
                    wins.Caption = strCaption;
                    wins.WinCaption = strCaption;
                    // An identifier (the caption, made of caption texts, is none): the type's name, as InvokeDockWindow names a panel.
                    wins.Name = nameof(WebCharts);
                    // The panel may dock into the current item or the document group, shows its
                    // caption on top, and on close is hidden into the closed panels collection
                    // rather than destroyed, so the registry entry can still be restored later.
                    wins.AllowDockToCurrentItem = true;
                    wins.AllowDockToDocumentGroup = true;
                    wins.CaptionLocation = CaptionLocation.Top;
                    wins.ClosingBehavior = ClosingBehavior.HideToClosedPanelsCollection;
                    // bDockType records the workspace mode the panel was placed in; the reuse
                    // branch compares it with the current mode.
                    wins.bDockType = UFT_WorkSpace.IsDockable;
                    DevExpress.Xpf.Core.Serialization.DXSerializer.SetSerializationID(wins, UI_Languages.DockWinSrlID + strname.ToUpper());
                    // The panel is added to DocumentList and HashdocWindow before it is placed, so
                    // it is registered even if the placement throws.
                    NorenStores.mainWindowViewModel.DocumentList.Add(wins);
                    NorenStores.HashdocWindow.Add(strCaption.ToUpper(), wins);
                    // create docking window
                    DockOrFloatWindow(wins, dlv);
                }
                else
                {
                    wins = (WebCharts)(NorenStores.HashdocWindow[strCaption.ToUpper()]);

                    // Same mode as before: the panel is restored where it was. Changed mode: it is
                    // floated or docked again for the current mode and the new mode is recorded.
                    if (wins.bDockType == UFT_WorkSpace.IsDockable)
                        dlv.DockController.Restore(wins);
                    else
                    {
                        DockOrFloatWindow(wins, dlv);
                        wins.bDockType = UFT_WorkSpace.IsDockable;
                    }
                }

                InvokeWindowHelper(dlv, wins);
                // The item reaches the panel on every call, new or reused, after the panel has
                // been made visible and activated.
                wins.OnInvokeDockWindow(new object[] { mktWatchItem });

            }
            catch (Exception ex)
            {
                // A failure is logged with the exception and also reported as a log message naming
                // the caption.
                UFT_Helper.LogException(ex);
                UFT_Helper.ShowLogMessage(UI_Languages.Err_Invalid_Target_Name + strCaption, String.Empty, NorenConstants.LogMsgType.ERROR);
            }
        }

        /// <summary>
        /// Opens the per-exchange mark-to-market panel: a null exchange opens nothing and an empty
        /// one means INDICES. The caption, upper-cased, is the registry key.
        /// </summary>
        public static void InvokeChart_WinDows(string strExchange)
        {
            if (strExchange == null) return;

            LimitsNPositionsWin wins = null;

            if (strExchange == String.Empty)
                strExchange = UI_Languages.INDICES;

            // fix for same script charts on separate tabs
            string strCaption = UI_Languages.POS_MTOM + UI_Languages.ARROW_SMBOL + strExchange;

            try
            {
                UFT_DockLayoutManager dlv = NorenStores.NorenWindows.mainWindow.pvs;

                if (!NorenStores.HashdocWindow.ContainsKey(strCaption.ToUpper()))
                {
                    string strname = System.Text.RegularExpressions.Regex.Replace(strCaption, @"\s", string.Empty);
                    //new object create
                    wins = new LimitsNPositionsWin();
                    wins.Caption = strCaption;
                    wins.WinCaption = strCaption;
                    // Here the panel's Name is the whitespace-stripped caption, unlike the chart
                    // and web panels which use their type name.
                    wins.Name = strname;
                    wins.AllowDockToCurrentItem = true;
                    wins.AllowDockToDocumentGroup = true;
                    wins.CaptionLocation = CaptionLocation.Top;
                    wins.ClosingBehavior = ClosingBehavior.HideToClosedPanelsCollection;
                    // The four serialization IDs use the exchange, not the caption, for the panel
                    // and each of its three grids, so each exchange's layout is stored separately.
                    DevExpress.Xpf.Core.Serialization.DXSerializer.SetSerializationID(wins, UI_Languages.DockWinSrlID + strExchange.ToUpper());
                    DevExpress.Xpf.Core.Serialization.DXSerializer.SetSerializationID(wins.dgLimits, UI_Languages.LimitsSrlID + strExchange.ToUpper());
                    DevExpress.Xpf.Core.Serialization.DXSerializer.SetSerializationID(wins.dgRmsMasterDetails, UI_Languages.GridSrlID + strExchange.ToUpper());
                    DevExpress.Xpf.Core.Serialization.DXSerializer.SetSerializationID(wins.ugTotal, UI_Languages.SummarySrlID + strExchange.ToUpper());
                    NorenStores.mainWindowViewModel.DocumentList.Add(wins);
                    NorenStores.HashdocWindow.Add(strCaption.ToUpper(), wins);
                    // bDockType is set to true whatever the workspace mode; when IsDockable is
                    // false the next call sees the mismatch and places the panel again.
                    wins.bDockType = true;
                    //create docking window
                    DockOrFloatWindow(wins, dlv);
                }
                else
                {
                    wins = (LimitsNPositionsWin)(NorenStores.HashdocWindow[strCaption.ToUpper()]);

                    if (wins.bDockType == UFT_WorkSpace.IsDockable)
                        dlv.DockController.Restore(wins);
                    else
                    {
                        DockOrFloatWindow(wins, dlv);
                        wins.bDockType = UFT_WorkSpace.IsDockable;
                    }
                }

                InvokeWindowHelper(dlv, wins);
                // The panel receives its caption, not the exchange.
                wins.OnInvokeDockWindow(new object[] { strCaption });

            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
                UFT_Helper.ShowLogMessage(UI_Languages.Err_Invalid_Target_Name + strCaption, String.Empty, NorenConstants.LogMsgType.ERROR);
            }
        }

        /// <summary>
        /// Web link panel keyed by the header: each header gets one panel, and a repeat call
        /// restores it and passes the new URL; an empty header opens nothing.
        /// </summary>
        public static void InvokeChart_WinDowsWeb(string header, string strURL)
        {
            if (string.IsNullOrEmpty(header)) return;

            WebLnkInternalBrwser wins = null;

            string strCaption = UI_Languages.WEB_SITE  + header;

            try
            {
                UFT_DockLayoutManager dlv = NorenStores.NorenWindows.mainWindow.pvs;

                if (!NorenStores.HashdocWindow.ContainsKey(strCaption.ToUpper()))
                {
                    string strname = System.Text.RegularExpressions.Regex.Replace(strCaption, @"\s", string.Empty);
                    //new object create
                    wins = new WebLnkInternalBrwser();
                    wins.Caption = strCaption;
                    wins.WinCaption = strCaption; 
                    // An identifier (the caption, made of caption texts, is none): the type's name, as InvokeDockWindow names a panel.
                    wins.Name = nameof(WebLnkInternalBrwser);
                    wins.AllowDockToCurrentItem = true;
                    wins.AllowDockToDocumentGroup = true;
                    wins.CaptionLocation = CaptionLocation.Top;
                    wins.ClosingBehavior = ClosingBehavior.HideToClosedPanelsCollection;
                    DevExpress.Xpf.Core.Serialization.DXSerializer.SetSerializationID(wins, UI_Languages.DockWinSrlID + strname.ToUpper());
                    NorenStores.mainWindowViewModel.DocumentList.Add(wins);
                    NorenStores.HashdocWindow.Add(strCaption.ToUpper(), wins);
                    wins.bDockType = true;
                    //create docking window
                    DockOrFloatWindow(wins, dlv);
                }
                else
                {
                    wins = (WebLnkInternalBrwser)(NorenStores.HashdocWindow[strCaption.ToUpper()]);

                    if (wins.bDockType == UFT_WorkSpace.IsDockable)
                        dlv.DockController.Restore(wins);
                    else
                    {
                        DockOrFloatWindow(wins, dlv);
                        wins.bDockType = UFT_WorkSpace.IsDockable;
                    }
                }
                InvokeWindowHelper(dlv, wins);
                wins.OnInvokeDockWindow(new object[] { strURL});

            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
                UFT_Helper.ShowLogMessage(UI_Languages.Err_Invalid_Target_Name + strCaption, String.Empty, NorenConstants.LogMsgType.ERROR);
            }
        }

        /// <summary>
        /// Returns the Greek neutraliser panel for a caption, or null when any step fails; a null
        /// caption throws at ToUpper inside the try and so also gives null.
        /// </summary>
        public static UFT_DockWindow InvokeGreekNeural(string sCaption)
        {
            GreekNeutralizerWin wins = null;
            string strCaption = sCaption;

            try
            {
                UFT_DockLayoutManager dlv = NorenStores.NorenWindows.mainWindow.pvs;

                if (!NorenStores.HashdocWindow.ContainsKey(strCaption.ToUpper()))
                {
                    string strname = System.Text.RegularExpressions.Regex.Replace(strCaption, @"\s", string.Empty);
                    //new object create
                    wins = new GreekNeutralizerWin();
                    wins.Caption = strCaption;
                    wins.WinCaption = strCaption;
                    wins.Name = strname;
                    wins.AllowDockToCurrentItem = true;
                    wins.AllowDockToDocumentGroup = true;
                    wins.CaptionLocation = CaptionLocation.Top;
                    wins.ClosingBehavior = ClosingBehavior.HideToClosedPanelsCollection;
                    // These IDs use the caption as given, without the whitespace stripping applied
                    // to Name.
                    DevExpress.Xpf.Core.Serialization.DXSerializer.SetSerializationID(wins, UI_Languages.DockWinSrlID + sCaption);
                    DevExpress.Xpf.Core.Serialization.DXSerializer.SetSerializationID(wins.PositionSummaryGrid, UI_Languages.GreekNeutraliserLstSrlID + sCaption);
                    DevExpress.Xpf.Core.Serialization.DXSerializer.SetSerializationID(wins.PosSum_GdId, UI_Languages.GreekNeutralizerViewSrlID + sCaption);
                    // Colour settings load after the view's ID is set, and the view model is added
                    // before the panel is registered and placed.
                    wins.PosSum_GdId?.LoadColorSettings();
                    wins.AddViewModel(sCaption);
                    NorenStores.mainWindowViewModel.DocumentList.Add(wins);
                    NorenStores.HashdocWindow.Add(strCaption.ToUpper(), wins);
                    wins.bDockType = true;
                    //create docking window
                    DockOrFloatWindow(wins, dlv);
                }
                else
                {
                    wins = (GreekNeutralizerWin)(NorenStores.HashdocWindow[strCaption.ToUpper()]);

                    if (wins.bDockType == UFT_WorkSpace.IsDockable)
                        dlv.DockController.Restore(wins);
                    else
                    {
                        DockOrFloatWindow(wins, dlv);
                        wins.bDockType = UFT_WorkSpace.IsDockable;
                    }
                }

                InvokeWindowHelper(dlv, wins);
                wins.OnInvokeDockWindow(null);

                return wins;
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
                UFT_Helper.ShowLogMessage(UI_Languages.Err_Invalid_Target_Name + strCaption, String.Empty, NorenConstants.LogMsgType.ERROR);
            }
            return null;
        }

        /// <summary>
        /// Shows the shared disclaimer page for a label; an empty label does nothing. isUrl is
        /// passed as bPreLoad, so for a URL the window gets no owner, skips the layout-mode gate
        /// and gets no OnShowWindow call.
        /// </summary>
        public static void OpenWebLnk(string label, bool isUrl)
        {
            if (String.IsNullOrEmpty(label)) return;

            if (NorenStores.NorenWindows.disclaimerWebpage == null)
            {
                NorenStores.NorenWindows.disclaimerWebpage = new DisclaimerWebpage();
            }

            // ConnectWebview2 runs on every call, before the window is shown.
            NorenStores.NorenWindows.disclaimerWebpage.ConnectWebview2(label);

            InvokeWindow(NorenStores.NorenWindows.disclaimerWebpage, isUrl, null);
        }

        /// <summary>
        /// open a market watch docking window
        /// </summary>
        /// <param name="strMwName">market watch name</param>
        /// <param name="bIsPredefined">predefined or user market watch</param>
        public static UFT_DockWindow InvokeMarketWatch(string strMwName, bool bIsPredefined)
        {
            // Market watch panels are keyed by the upper-cased name, so "nifty" and "NIFTY" open
            // one panel. bIsPredefined reaches the MarketWatch constructor and, through strType,
            // the serialization IDs.
            MarketWatch mwWin = null;
            string strCaption = strMwName;
            string strType = bIsPredefined ? UI_Languages.MW_PREDEFINED : UI_Languages.MW_USERDEFINED;

            try
            {
                UFT_DockLayoutManager dlv = NorenStores.NorenWindows.mainWindow.pvs;

                if (!NorenStores.HashdocWindow.ContainsKey(strCaption.ToUpper()))
                {
                    // The layout name is prefixed with the user-defined tag for predefined and
                    // user lists alike. The serialization IDs below use strType, so those do
                    // differ by list type.
                    // Only word characters: WPF refuses a Name with punctuation ("Nifty-50").
                    string strname = UI_Languages.MW_USERDEFINED + System.Text.RegularExpressions.Regex.Replace(strCaption, @"\W", string.Empty);
                    mwWin = new MarketWatch(strMwName, bIsPredefined);
                    mwWin.Caption = strCaption;
                    mwWin.Name = strname;
                    mwWin.AllowDockToCurrentItem = true;
                    mwWin.AllowDockToDocumentGroup = true;
                    mwWin.CaptionLocation = CaptionLocation.Top;
                    mwWin.ClosingBehavior = ClosingBehavior.HideToClosedPanelsCollection;
                    DevExpress.Xpf.Core.Serialization.DXSerializer.SetSerializationID(mwWin, UI_Languages.MWDockSrlID + strType + strMwName);
                    DevExpress.Xpf.Core.Serialization.DXSerializer.SetSerializationID(mwWin._MrktWatchGridBx, UI_Languages.GridSrlID + strType + strMwName);
                    DevExpress.Xpf.Core.Serialization.DXSerializer.SetSerializationID(mwWin._MrktWatchTableView, UI_Languages.ViewSrlID + strType + strMwName);
                    mwWin._MrktWatchGridBx?.LoadColorSettings();
                    mwWin.ReloadingWatchList(strMwName);
                    NorenStores.mainWindowViewModel.DocumentList.Add(mwWin);
                    NorenStores.HashdocWindow.Add(strCaption.ToUpper(), mwWin);
                    // A new market watch is docked straight into pvu as a fill, not passed through
                    // DockOrFloatWindow, so it is never floated on creation; reuse always calls
                    // Restore, without the mode check the other panels make.
                    dlv.DockController.Dock(mwWin, NorenStores.NorenWindows.mainWindow.pvu, DevExpress.Xpf.Layout.Core.DockType.Fill);
                }
                else
                {
                    mwWin = (MarketWatch)(NorenStores.HashdocWindow[strCaption.ToUpper()]);
                    dlv.DockController.Restore(mwWin);
                }

                InvokeWindowHelper(dlv, mwWin);
                mwWin.OnInvokeDockWindow(null);
                return mwWin;
            }
            catch (Exception ex)
            {
                // Only the log message is written here, not the exception itself, and null is
                // returned.
                UFT_Helper.ShowLogMessage(UI_Languages.Err_Invalid_Target_Name + strCaption, String.Empty, NorenConstants.LogMsgType.ERROR);
            }
            return null;
        }

        /// <summary>
        /// open a docking style window
        /// </summary>
        /// <param name="wb">win type</param>
        /// <param name="strCaption">win title</param>
        /// <param name="oParam">parameters for the window</param>
        public static void InvokeDockWindow(UFT_DockWindow wb, string strCaption, object[] oParam)
        {
            try
            {

                // Nothing opens before the main window exists, and no message is shown.
                if (NorenStores.NorenWindows.mainWindow == null)
                {
                    return;
                }
                UFT_DockLayoutManager _dm = NorenStores.NorenWindows.mainWindow.pvs;


                // The caption is the key exactly as given, with no upper-casing, unlike the chart
                // and market watch keys.
                if (!NorenStores.HashdocWindow.ContainsKey(strCaption))
                {
                    // The docking name of the window: an identifier, which a caption ("Chart 1 NSE .. RELIANCE-EQ",
                    // a hidden text) is not, so the panel is named after its type; the caption stays its key.
                    string strname = wb.GetType().Name;

                    wb.Caption = strCaption;
                    ((System.Windows.FrameworkElement)(wb)).Name = strname;
                    wb.CaptionLocation = DevExpress.Xpf.Docking.CaptionLocation.Top;
                    wb.ClosingBehavior = ClosingBehavior.HideToClosedPanelsCollection;
                    wb.AllowDockToDocumentGroup = true;
                    wb.AllowDockToCurrentItem = true;
                    wb.bDockType = UFT_WorkSpace.IsDockable;
                    NorenStores.mainWindowViewModel.DocumentList.Add(wb);
                    NorenStores.HashdocWindow.Add(strCaption, wb);
                    DockOrFloatWindow(wb, _dm);

                }
                else
                {
                    // When the caption is already registered, the panel passed in is replaced by
                    // the registered one; the caller's instance and its content are not used.
                    wb = NorenStores.HashdocWindow[strCaption];

                    if (wb.bDockType == UFT_WorkSpace.IsDockable)
                    {

                        _dm.DockController.Restore(wb);
                    }
                    else
                    {
                        DockOrFloatWindow(wb, _dm);
                        wb.bDockType = UFT_WorkSpace.IsDockable;
                    }
                }
                // Both paths end by making the panel visible and active, then handing it oParam.
                InvokeWindowHelper(_dm, wb);
                wb.OnInvokeDockWindow(oParam);
            }
            catch (Exception ex)
            {
                UFT_Helper.ShowLogMessage(UI_Languages.Err_Invalid_Target_Name + strCaption, String.Empty, NorenConstants.LogMsgType.ERROR);
            }
        }

        /// <summary>
        /// floats the item in dockable mode, otherwise docks it into the document group
        /// </summary>
        /// <param name="wb"></param>
        /// <param name="_dm"></param>
        private static void DockOrFloatWindow(BaseLayoutItem wb, UFT_DockLayoutManager _dm)
        {
            // Placement depends only on the current workspace mode: in dockable mode the item
            // floats at 50,50 with a 1250 by 500 size, otherwise it fills pvu as a document.
            if (wb == null || _dm == null) return;

            if (UFT_WorkSpace.IsDockable)
            {
                FloatGroup fg = _dm.DockController.Float(wb);
                fg.FloatSize = new Size(1250, 500);
                fg.FloatLocation = new Point(50, 50);
                return;
            }
            _dm.DockController.Dock(wb, NorenStores.NorenWindows.mainWindow.pvu, DevExpress.Xpf.Layout.Core.DockType.Fill);
        }

        /// <summary>
        /// helper Methd to invoke dock window
        /// </summary>
        /// <param name="_dm"></param>
        /// <param name="wb"></param>
        private static void InvokeWindowHelper(UFT_DockLayoutManager _dm, BaseLayoutItem wb)
        {
            // The panel is always made visible; activation and bringing to front happen only
            // outside DefaultMode.
            if (_dm == null || wb == null) return;

            wb.Visibility = Visibility.Visible;

            if (NorenStores.CurrentLayoutMode != NorenConstants.AppStatus.DefaultMode)
            {
                ((IActiveItemOwner)_dm.DockController).Activate(wb, true);
                // A floating panel is also restored and activated through the MDI controller, and
                // BringToFront is queued to the dispatcher so it runs after the current dispatcher
                // work finishes.
                if (wb.IsFloating)
                {
                    _dm.MDIController.Restore(wb);
                    ((IActiveItemOwner)_dm.MDIController).Activate(wb);
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        _dm.BringToFront(wb);
                    }));
                }
            }
        }


        /// <summary>
        /// True only when a registered, not closed panel for the caption was activated. The
        /// registry entry is cast to MarketWatch, so a caption registered to another panel type
        /// throws inside the try and gives false with a log message.
        /// </summary>
        public static bool ActivateWindow(string strCaption)
        {
            MarketWatch win = null;
            try
            {
                UFT_DockLayoutManager _dm = NorenStores.NorenWindows.mainWindow.pvs;

                if (!NorenStores.HashdocWindow.ContainsKey(strCaption.ToUpper())) return false;

                win = (MarketWatch)(NorenStores.HashdocWindow[strCaption.ToUpper()]);
                if (win == null) return false;
                if (win.IsClosed == true) return false;

                ((IActiveItemOwner)_dm.DockController).Activate(win, true);
                return true;
            }
            catch (Exception ex)
            {
                UFT_Helper.ShowLogMessage(UI_Languages.Err_Invalid_Target_Name + strCaption, String.Empty, NorenConstants.LogMsgType.ERROR);
            }

            return false;
        }

        /// <summary>
        /// Opens a user-defined market watch once per key in NorenStores.strWindowParams. The key
        /// is the name alone, or, when oReLoadRequired is non-null, the name, the Comma text and
        /// oParam[0]; e.g. "MW1" with oParam[0] = 7 joins "MW1", Comma and "7". Keys are never
        /// removed here, so a repeat call does nothing even after the panel was closed.
        /// </summary>
        public static void InvokeMarketWatchAsDockWindow(String strMwWinName, Object[] oParam, Object[] oReLoadRequired)
        {
            //to check if the window is previously opened thru socket
            String strlogdesc = strMwWinName;

            // oParam must hold at least one element whenever oReLoadRequired is non-null.
            if (oReLoadRequired != null)
                strlogdesc = strMwWinName + UI_Languages.Comma + oParam[0].ToString();

            if (!NorenStores.strWindowParams.Contains(strlogdesc))
            {
                NorenStores.strWindowParams.Add(strlogdesc);
                InvokeMarketWatch(strMwWinName, false);
            }
        }

        /// <summary>
        /// open spot rates either in a floating holder window or as a docked panel
        /// </summary>
        public static void InvokeSpotRates()
        {
            // Shows the spot rates control either in a floating holder window or as a docked
            // panel, as the SPOT_RATES_FLOAT setting says (float by default). bRestoreLoadState
            // remembers the last mode, and on a change the control is first taken out of its old
            // host.
            try
            {
                UFT_DockWindow dockWin;
                UFT_DockLayoutManager dlv;
                HolderWindow holderWin;
                bool bFloat;
                bool bNewWin = false;

                bFloat = NorenStores.settingsStore.GetValue(UFTConstants.SPOT_RATES_FLOAT, true);
                if (NorenStores.NorenWindows.spotRates == null)
                {
                    bNewWin = true;
                    NorenStores.NorenWindows.spotRates = new SpotRates();
                }
                holderWin = NorenStores.NorenWindows.spotRates.holderWindow;
                dockWin = NorenStores.NorenWindows.spotRates.dockWindow;

                // A registered spot rates panel is used in place of the control's own dockWindow.
                if (NorenStores.HashdocWindow.ContainsKey(UI_Languages.SPOT_RATES))
                    dockWin = NorenStores.HashdocWindow[UI_Languages.SPOT_RATES];

                // display mode changed since last time
                if (!bNewWin && NorenStores.NorenWindows.spotRates.bRestoreLoadState != bFloat)
                {
                    // Previously floating: the holder is hidden and its panel emptied. Previously
                    // docked: the dock panel is removed.
                    if (NorenStores.NorenWindows.spotRates.bRestoreLoadState)
                    {
                        holderWin.Hide();
                        holderWin.mainPanel.Children.Clear();
                    }
                    else
                    {
                        RemoveSpotRatesDock();
                    }
                }

                // InitializeIndexes runs on every call, before the control is placed.
                NorenStores.spotRatesViewModel.InitializeIndexes();
                NorenStores.NorenWindows.spotRates.bRestoreLoadState = bFloat;

                if (bFloat)
                {
                    // RemoveSpotRatesDock is called again in float mode and returns at once when
                    // no panel is registered; the control then becomes the only child of the
                    // holder's panel.
                    RemoveSpotRatesDock();
                    holderWin.mainPanel.Children.Clear();
                    holderWin.mainPanel.Children.Add(NorenStores.NorenWindows.spotRates);
                    // The holder opens as a preload: no owner, no layout-mode gate, no
                    // OnShowWindow.
                    InvokeWindow(holderWin, true, null);
                }
                else
                {
                    dockWin.Visibility = Visibility.Visible;
                    dockWin.Content = NorenStores.NorenWindows.spotRates;
                    dlv = NorenStores.NorenWindows.mainWindow.pvs;

                    if (!NorenStores.HashdocWindow.ContainsKey(UI_Languages.SPOT_RATES))
                    {
                        NorenStores.mainWindowViewModel.DocumentList.Add(NorenStores.NorenWindows.spotRates.dockWindow);
                        NorenStores.HashdocWindow.Add(UI_Languages.SPOT_RATES, dockWin);
                        // First docked open: the panel is registered, brought to front,
                        // EnableWin32Compatibility is switched on, and the panel is floated and
                        // then docked to the top of pvt.
                        dlv.BringToFront(dockWin);
                        dlv.EnableWin32Compatibility = true;
                        dlv.DockController.Float(dockWin);
                        dlv.DockController.Dock(dockWin, NorenStores.NorenWindows.mainWindow.pvt, DevExpress.Xpf.Layout.Core.DockType.Top);
                    }
                    else
                    {
                        dockWin = NorenStores.HashdocWindow[UI_Languages.SPOT_RATES];
                        dlv.DockController.Restore(dockWin);
                    }
                    ((IActiveItemOwner)dlv.DockController).Activate(dockWin);
                    dockWin.OnInvokeDockWindow(null);
                }
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }

        /// <summary>
        /// removes the docked spot rates panel
        /// </summary>
        private static void RemoveSpotRatesDock()
        {
            // Without a registered panel there is nothing to remove.
            if (!NorenStores.HashdocWindow.ContainsKey(UI_Languages.SPOT_RATES)) return;

            UFT_DockWindow dockWin = NorenStores.HashdocWindow[UI_Languages.SPOT_RATES];
            // Content is cleared before removal so the spot rates control is detached and can be
            // added to the holder's panel; a WPF element can have only one logical parent.
            dockWin.Content = null;
            NorenStores.NorenWindows.mainWindow.pvs.DockController.RemovePanel(dockWin);
            NorenStores.mainWindowViewModel.DocumentList.Remove(dockWin);
            NorenStores.HashdocWindow.Remove(UI_Languages.SPOT_RATES);
            // The panel is unregistered from DocumentList and HashdocWindow and hidden, so the
            // next docked open registers it again.
            dockWin.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// scrip of the position, mapped to its trading exchange when required
        /// </summary>
        /// <param name="posItem"></param>
        private static MarketWatchItem GetPositionScrip(PositionsItem posItem)
        {
            // When the position's exchange segment has a mapping, the scrip is looked up by
            // UniqueKey on the mapped exchange name and GetPeerOnExch's result is returned as is;
            // without a mapping the position's own market watch item is used.
            if (NorenStores.userData.GetExchSegMapping(posItem.ExchSeg) != null)
            {
                string strExch = NorenStores.userData.GetExchangeName(posItem.ExchSeg);
                return ScripsStore.GetPeerOnExch(posItem.UniqueKey, strExch);
            }
            return posItem.mwItem;
        }
        #endregion

        #region PayOff,volCone,Analysis
        // invoke a window which shows straddle prices
        public static void InvokeWindow_PayOffPosGraph(ObservableCollection<PositionsItem> posItem, bool isLinear, string optType,
            bool bShowVIX, string vixData, string metricsData)
        {
            // Payoff graph window, created once; the positions and titles are loaded into it
            // before it is shown.
            if (NorenStores.NorenWindows.payOffGraph == null)
            {
                NorenStores.NorenWindows.payOffGraph = new PayOffGraph();
            }
            NorenStores.NorenWindows.payOffGraph.AddScripToPayOffGraph(posItem, isLinear, bShowVIX);
            NorenStores.NorenWindows.payOffGraph.LoadTitle(optType, vixData, metricsData);
            InvokeWindow(NorenStores.NorenWindows.payOffGraph, false, null);
            
        }

        // invoke a window which shows straddle prices for new UI
        public static void InvokeWindow_PosPayOffGraph(ObservableCollection<PositionsItem> posItem, bool isLinear, string optType,
            bool bShowVIX, string vixData, string metricsData)
        {
            if (NorenStores.NorenWindows.posPayOffGraph == null)
            {
                NorenStores.NorenWindows.posPayOffGraph = new PosPayOffGraph();
            }
            // posItem[0] needs at least one position, and an empty collection throws here. The
            // first position is bound first, then the columns, titles, whole list and list view in
            // that order.
            NorenStores.posPayOffGraphViewModel.BindPayOffGraph(posItem[0]);
            NorenStores.posPayOffGraphViewModel.BindPayOffColumns(posItem);
            NorenStores.posPayOffGraphViewModel.UpdateTitles(optType, vixData, metricsData);
            NorenStores.posPayOffGraphViewModel.BindPayOffGraph(posItem);
            NorenStores.posPayOffGraphViewModel.BindPayOffGraphList(posItem);
            InvokeWindow(NorenStores.NorenWindows.posPayOffGraph, false, null);
        }

        public static void InvokeWindow_ConeView(ObservableCollection<MarketWatchItem> mItem, long Days, String Expiry)
        {
            if (NorenStores.NorenWindows.optStraddlePayOff == null)
            {
                NorenStores.NorenWindows.optStraddlePayOff = new OptStraddlePayOff();
            }
            // The payoff is rendered from the items and day count; the three series titles are
            // fixed texts, not taken from the caller.
            NorenStores.optionStraddlePayOffViewModel.RenderOptionPayOff(mItem, Days);
            NorenStores.optionStraddlePayOffViewModel.UpdateTitleSeries(UI_Languages.Min_Max_Strangle, UI_Languages.Min_Max_V_Strangle, UI_Languages.Min_Max_H_Strangle);

            InvokeWindow(NorenStores.NorenWindows.optStraddlePayOff, false, null);
        }

        public static void InvokeWindow_AutoSquareOffWin(int iValue)
        {
            if (NorenStores.NorenWindows.autoSquareOff == null)
            {
                NorenStores.NorenWindows.autoSquareOff = new AutoSquareOff();
            }
            // The percentage is set on the view model before the window is shown.
            NorenStores.autoSquareOffViewModel.UpdatePercentage(iValue);
            InvokeWindow(NorenStores.NorenWindows.autoSquareOff, false, null);
        }

        public static void InvokeWindow_CreateStopLossOrderWin(PositionsItem pItem)
        {
            if (NorenStores.NorenWindows.createSLOrderEntry == null)
            {
                NorenStores.NorenWindows.createSLOrderEntry = new CreateSLOrderEntry();
            }
        
            // The SL view model is initiated before the window is shown but made current only
            // after InvokeWindow, the reverse of the order entry openers.
            NorenStores.createSLViewModel.InitiateViewModel();
            NorenStores.NorenWindows.orderEntryWindow.LoadControl(NorenStores.NorenWindows.createSLOrderEntry);
            InvokeWindow(NorenStores.NorenWindows.orderEntryWindow, false, null);
            NorenStores.orderEntryWindowViewModel.SetCurrentViewModel(NorenStores.createSLViewModel);
        }

        #endregion

        #region Custom Invoker Windows

        // invoke a window to assign a basket
        public static void InvokeWindow_AssignBasket(int CopyorRef, string strBasketName)
        {
            if (NorenStores.NorenWindows.assignBasket == null)
            {
                NorenStores.NorenWindows.assignBasket = new AssignBasket();
            }
            // Copy-or-reference mode and basket name go to the view model before showing.
            NorenStores.assignBasketViewModel.FillOptionData(CopyorRef, strBasketName);
            InvokeWindow(NorenStores.NorenWindows.assignBasket, false, null);
        }

        public static void InvokeWindow_AssignScripGroupToClient(string strClientId)
        {
            if (NorenStores.NorenWindows.assignScripGroupWin == null)
            {
                NorenStores.NorenWindows.assignScripGroupWin = new AssignScripGroupWin();
            }
            // The client id is set on the view model on each open, before showing.
            NorenStores.assignScripGroupViewModel.SetViewParams(strClientId);
            InvokeWindow(NorenStores.NorenWindows.assignScripGroupWin, false, null);
        }

        // invoke a window for position conversion
        public static void InvokeWindow_PayOffMain(PositionsItem posItem, bool isPositionAvilable)
        {
            if (NorenStores.NorenWindows.positionConversion == null)
            {
                NorenStores.NorenWindows.positionConversion = new PositionConversion();
            }
            // A zero result from SetTrnsData stops here and the window is not shown.
            if (NorenStores.positionConversionViewModel.SetTrnsData(posItem, isPositionAvilable) == 0)
                return;
            InvokeWindow(NorenStores.NorenWindows.positionConversion, false, null);
        }

        /// <summary>
        /// multiple position conversion
        /// </summary>
        /// <param name="posItem"></param>
        /// <param name="isPositionAvilable"></param>
        public static void InvokeWindow_PayOffMulti(List<PositionsItem> posItem, bool isPositionAvilable)
        {
            if (NorenStores.NorenWindows.multiProductConversion == null)
            {
                NorenStores.NorenWindows.multiProductConversion = new MultiProductConversion();
            }
            // As with a single conversion, a zero result from LoadPositions keeps the window from
            // opening.
            if (NorenStores.multiProductViewModel.LoadPositions(posItem) == 0)
                return;

            InvokeWindow(NorenStores.NorenWindows.multiProductConversion, false, null);
        }

        // invoke a window which shows regenerate orders params
        public static void InvokeWindow_ReGenOrders()
        {
            if (NorenStores.NorenWindows.reGenerateOrders == null)
            {
                NorenStores.NorenWindows.reGenerateOrders = new ReGenerateOrders();
            }
            // The selection is reset on each open.
            NorenStores.reGenerateOrdersViewModel.ResetSelection();
            InvokeWindow(NorenStores.NorenWindows.reGenerateOrders, false, null);
        }

        public static void InvokeWindow_About(bool bPreLoad)
        {
            if (NorenStores.NorenWindows.aboutUFT == null)
            {
                NorenStores.NorenWindows.aboutUFT = new AboutUFT();
            }
            // bPreLoad is passed through, so a preload shows the window without owner, mode gate
            // or OnShowWindow.
            InvokeWindow(NorenStores.NorenWindows.aboutUFT, bPreLoad, null);
        }

        public static void InvokeWindow_DebugConsole(bool bPreLoad)
        {
            if (NorenStores.NorenWindows.debugConsole == null)
            {
                NorenStores.NorenWindows.debugConsole = new DebugConsole();
            }
            InvokeWindow(NorenStores.NorenWindows.debugConsole, bPreLoad, null);
        }

        public static void InvokeWindow_UserProfile(object param)
        {
            if (NorenStores.NorenWindows.userProfileWin == null)
            {
                NorenStores.NorenWindows.userProfileWin = new UserProfileWin();
            }
            // The single param is wrapped in a one-element array for OnShowWindow.
            InvokeWindow(NorenStores.NorenWindows.userProfileWin, false, new object[] { param });
        }

        public static void InvokeWindow_News(NewsItem newsItem)
        {
            if (NorenStores.NorenWindows.newsPopup == null)
            {
                NorenStores.NorenWindows.newsPopup = new NewsPopup();
            }
            // HandleDisplay runs after the window is shown.
            InvokeWindow(NorenStores.NorenWindows.newsPopup, false, null);
            NorenStores.newsPopViewModel.HandleDisplay(newsItem);
        }

        public static void InvokeWindow_MultiLeg()
        {
            if (NorenStores.NorenWindows.multiLegOrderEntry == null)
            {
                NorenStores.NorenWindows.multiLegOrderEntry = new MultiLegOrderEntry();
            }
            // ResetView runs after the window is shown.
            InvokeWindow(NorenStores.NorenWindows.multiLegOrderEntry, false, null);
            NorenStores.multiLegOrderEntryViewModel.ResetView();
        }

        public static void InvokeWindow_ReportGenerator()
        {
            if (NorenStores.NorenWindows.reportGeneratorWindow == null)
            {
                NorenStores.NorenWindows.reportGeneratorWindow = new ReportGeneratorWindow();
            }
            // Data is loaded before the window is shown.
            NorenStores.reportGenViewModel.LoadData();
            InvokeWindow(NorenStores.NorenWindows.reportGeneratorWindow, false, null);
        }
        #endregion

        #region plugin invoke
        /// <summary>
        /// Basket Open Transaction win
        /// </summary>
        /// <param name="Obj"></param>
        /// <param name="param"></param>
        public static void InvokeWindow_AmoAndBasketTransactions(BasketInfo Obj, OmsProtos.BasketOrderParams param)
        {
            // Shows the basket window only if it already exists, since a null window makes
            // InvokeWindow return; any exception is caught and dropped.
            try
            {
                InvokeWindow(NorenStores.NorenWindows.basketOrderWindow, false, null);
            }
			catch (Exception ex)
			{

			}
		}

        public static void InvokeWindow_AmoAndBasketTransactions()
        {
            try
            {
                InvokeWindow(NorenStores.NorenWindows.basketOrderWindow, false, null);
            }
            catch (Exception ex)
            {

            }
        }


		/// <summary>
		/// Amo basket and open transaction basket window
		/// </summary>
		/// <param name="IsAmoBasket">Amo or open</param>
		/// <param name="obj">basket parameter</param>
		/// <param name="isdefault">clear the view</param>
		public static void InvokeWindow_Basket_Entry(bool IsAmoBasket, object obj, bool isdefault)
        {
            // Basket entry for AMO or normal baskets: the mode flags are set first, the form is
            // reset when isdefault, and BeforeInvokeWindow can refuse the open before InvokeWindow
            // passes obj on.
            if (NorenStores.NorenWindows.basketOrderWindow == null)
            {
                NorenStores.NorenWindows.basketOrderWindow = new BasketOrderWindow();
            }
            NorenStores.basketOrderViewModel.IsCOBOBasket = false;
            // IsNormalBasket is only ever set to true here; for an AMO basket it keeps its
            // previous value.
            if (!IsAmoBasket)
                NorenStores.basketOrderViewModel.IsNormalBasket = true;
            NorenStores.basketOrderViewModel.IsAmoBasketWindow = IsAmoBasket;

            if (isdefault)
                NorenStores.basketOrderViewModel.ResetForm(true);

            if (!NorenStores.NorenWindows.basketOrderWindow.BeforeInvokeWindow(new object[] { obj }))
                return;

            InvokeWindow(NorenStores.NorenWindows.basketOrderWindow, false, new object[] { obj });
        }

        /// <summary>
        /// to invoke basket window to assign co order id
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="isdefault"></param>
        public static void InvokeWindow_COBasket_Entry(object obj, bool isdefault)
        {
            if (NorenStores.NorenWindows.basketOrderWindow == null)
            {
                NorenStores.NorenWindows.basketOrderWindow = new BasketOrderWindow();
            }
            // CO basket: only IsAmoBasketWindow and IsCOBasket are set, so the other basket flags
            // keep what earlier opens left.
            NorenStores.basketOrderViewModel.IsAmoBasketWindow = false;
            NorenStores.basketOrderViewModel.IsCOBasket = true;

            if (isdefault)
                NorenStores.basketOrderViewModel.ResetForm(true);

            if (!NorenStores.NorenWindows.basketOrderWindow.BeforeInvokeWindow(new object[] { obj }))
                return;
            InvokeWindow(NorenStores.NorenWindows.basketOrderWindow, false, new object[] { obj });
        }

        public static void InvokeWindow_BOBasket_Entry(object obj, bool isdefault)
        {

            if (NorenStores.NorenWindows.basketOrderWindow == null)
            {
                NorenStores.NorenWindows.basketOrderWindow = new BasketOrderWindow();
            }
            // BO basket: same steps as the CO basket, setting IsBOBasket instead.
            NorenStores.basketOrderViewModel.IsAmoBasketWindow = false;
            NorenStores.basketOrderViewModel.IsBOBasket = true;

            if (isdefault)
                NorenStores.basketOrderViewModel.ResetForm(true);

            if (!NorenStores.NorenWindows.basketOrderWindow.BeforeInvokeWindow(new object[] { obj }))
                return;
            InvokeWindow(NorenStores.NorenWindows.basketOrderWindow, false, new object[] { obj });
        }

        public static void InvokeWindow_BlockBasket(object Obj, bool isdefault)
        {
            if (NorenStores.NorenWindows.blockBasketOrderWin == null)
            {
                NorenStores.NorenWindows.blockBasketOrderWin = new BlockBasketOrderWin();
            }

            // Block basket: there is no BeforeInvokeWindow check, so obj reaches OnShowWindow
            // directly.
            if (isdefault)
                NorenStores.blockBasketOrderViewModel.clearOrderEntryFields(true);


            InvokeWindow(NorenStores.NorenWindows.blockBasketOrderWin, false, new object[] { Obj });
        }
        #endregion

        #region more invokers
        /// <summary>
        /// exclusion list window
        /// </summary>
        public static void InvokeWindowExclusionList()
        {
            if (NorenStores.NorenWindows.exclusionList == null)
            {
                NorenStores.NorenWindows.exclusionList = new ExclusionList();
            }

            InvokeWindow(NorenStores.NorenWindows.exclusionList, false, null);
        }

        public static void InvokeWindow_Diagnostics(bool bPreLoad)
        {
            if (NorenStores.NorenWindows.diagnostics == null)
            {
                NorenStores.NorenWindows.diagnostics = new Diagnostics();
            }
            else
            {
                // An existing diagnostics window is refreshed before showing; a newly created one
                // is not refreshed here.
                NorenStores.NorenWindows.diagnostics.UFT_RefreshDiagnostics();
            }
            InvokeWindow(NorenStores.NorenWindows.diagnostics, bPreLoad, null);
        }

        /// <summary>
        /// settings window
        /// </summary>
        public static void InvokeWindow_Setting()
        {
            if (NorenStores.NorenWindows.uiSettings == null)
            {
                NorenStores.NorenWindows.uiSettings = new UI_Settings();
            }
            InvokeWindow(NorenStores.NorenWindows.uiSettings, false, null);
        }


        /// <summary>
        /// order history window
        /// </summary>
        public static void InvokeWindow_OrderHistory()
        {
            if (NorenStores.NorenWindows.orderHistoryWindow == null)
            {
                NorenStores.NorenWindows.orderHistoryWindow = new OrderHistoryWindow();
            }
            InvokeWindow(NorenStores.NorenWindows.orderHistoryWindow, false, null);
            // BestFitColumns runs after the window is shown.
            NorenStores.NorenWindows.orderHistoryWindow.tvOrderHistory.BestFitColumns();
        }



        /// <summary>
        /// positions Tree View
        /// </summary>
        public static void InvokeWindow_PositionsView(PositionsItem posItem, bool isPositionAvilable, bool isOverall, bool bRefresh)
        {
            if (NorenStores.NorenWindows.positionsTree == null)
            {
                NorenStores.NorenWindows.positionsTree = new PositionsTree();
            }
            // Positions are loaded into the tree before it is shown.
            NorenStores.NorenWindows.positionsTree.ShowPositions(posItem, isPositionAvilable, isOverall, bRefresh);
            InvokeWindow(NorenStores.NorenWindows.positionsTree, false, null);
        }

        /// <summary>
        /// invoke single mulitple instrument order entries
        /// </summary>
        public static void InvokeWindow_BasketEntry(UFTConstants.ScripAddFormType scripAddFormType, UFTConstants.GrpFormSource scripSelFormType)
        {
            if (NorenStores.NorenWindows.scripBasketWindow == null)
            {
                NorenStores.NorenWindows.scripBasketWindow = new ScripBasketWindow();
            }
            // The basket contents are cleared on every open.
            NorenStores.scripBasketViewModel.Do_ClearScripBasketInfo();
            InvokeWindow(NorenStores.NorenWindows.scripBasketWindow, false, null);
        }

        public static void InvokeWindow_PositionAlerts()
        {
            if (NorenStores.NorenWindows.positionAlerts == null)
            {
                NorenStores.NorenWindows.positionAlerts = new PositionAlerts();
            }

            // Alert windows open through InvokeWindow_BS: no Activate or Focus call, and
            // exceptions are swallowed.
            InvokeWindow_BS(NorenStores.NorenWindows.positionAlerts, false, null);
        }
        public static void InvokeWindow_PositionAlertInterop()
        {
            if (NorenStores.NorenWindows.positionAlertInterop == null)
            {
                NorenStores.NorenWindows.positionAlertInterop = new PositionAlertInterop();
            }

            InvokeWindow_BS(NorenStores.NorenWindows.positionAlertInterop, false, null);
        }
        public static void InvokeWindow_CircuitAlertInterop()
        {
            if (NorenStores.NorenWindows.circuitLimitAlertWin == null)
            {
                NorenStores.NorenWindows.circuitLimitAlertWin = new CircuitLimitAlertWin();
            }

            InvokeWindow_BS(NorenStores.NorenWindows.circuitLimitAlertWin, false, null);
        }
        /// <summary>
        /// shows the unlock window when no unlock key is set
        /// </summary>
        public static void CreateUnlockUFT()
        {
            try
            {
                // A non-blank unlock key means nothing is done.
                if (!String.IsNullOrWhiteSpace(UFTConfig.UnlockKey)) return;

                // Switching to pop-undock mode first means later non-preload InvokeWindow calls
                // only add windows to WindowBase.activeWin instead of showing them.
                NorenStores.UpdateUICommuncatedStatus(NorenConstants.AppStatus.PopUndockMode);

                // A new unlock window is created on each call, owned by App.MainWindow.
                NorenStores.NorenWindows.unlockUFT = new UnlockUFT();
                NorenStores.NorenWindows.unlockUFT.Owner = App.MainWindow;
                UFT_Helper.HideAppWindows();
                // ShowDialog blocks until the unlock window closes; exceptions anywhere in here
                // are caught and dropped.
                NorenStores.NorenWindows.unlockUFT.ShowDialog();
            }
            catch (Exception ex) { }
        }

        public static void InvokeWindow_RedSetLimits(RedParamItem redItem, string strParam)
        {
            if (redItem == null) return;

            if (NorenStores.NorenWindows.redSetLimitsWindow == null)
            {
                NorenStores.NorenWindows.redSetLimitsWindow = new RedSetLimitsWindow();
            }
            // The edit box is unchecked on every open, before the data is arranged.
            NorenStores.NorenWindows.redSetLimitsWindow.chkEdit.IsChecked = false;
            NorenStores.NorenWindows.redSetLimitsWindow.viewModel.ArrangeData(redItem, strParam);
            InvokeWindow(NorenStores.NorenWindows.redSetLimitsWindow, false, null);
        }

        /// <summary>
        /// floating log window
        /// </summary>
        public static void InvokeWindow_FloatLog()
        {
            // The logger control is shared through NorenWindowObjects and added to the log grid
            // only while the grid is empty, so repeated opens do not add it twice.
            if (NorenWindowObjects.logger == null)
            {
                NorenWindowObjects.logger = new UFT_Logger();
            }
            if (NorenStores.NorenWindows.floatLogWindow == null)
            {
                NorenStores.NorenWindows.floatLogWindow = new FloatLogWindow();
            }
            if (NorenStores.NorenWindows.floatLogWindow.TabPageLogGrid.Children.Count == 0)
            {
                NorenStores.NorenWindows.floatLogWindow.TabPageLogGrid.Children.Add(NorenWindowObjects.logger);
            }
            // The font size is text from the settings store read with double.Parse, which throws
            // on text that is not a number; the font family comes from the same store.
            NorenWindowObjects.logger.FontSize = double.Parse(NorenStores.settingsStore.GetValue(UFTConstants.LOG_FONT_SIZE, UI_Languages.DEFAULT_LOG_FONT_SIZE));
            NorenWindowObjects.logger.FontFamily = new FontFamily(NorenStores.settingsStore.GetValue(UFTConstants.LOG_FONT_FAMILY, UI_Languages.DEFAULT_LOG_FONT_FAMILY));
            // The log window opens as a preload and is then scrolled to its last entry.
            InvokeWindow(NorenStores.NorenWindows.floatLogWindow, true, null);
            NorenWindowObjects.logger.ScrollToEnd();
        }

        public static void InvokeWindow_CustomColumn(object param)
        {
            // A null param opens nothing.
            if (param == null) return;

            if (NorenStores.NorenWindows.customColumn == null)
            {
                NorenStores.NorenWindows.customColumn = new CustomColumn();
            }
            NorenStores.NorenWindows.customColumn.Prepare(param);
            InvokeWindow(NorenStores.NorenWindows.customColumn, false, null);
        }

        public static void InvokeWindow_CustomizeColors(object param)
        {
            if (param == null) return;

            if (NorenStores.NorenWindows.customizeColors == null)
            {
                NorenStores.NorenWindows.customizeColors = new CustomizeColors();
            }
            NorenStores.NorenWindows.customizeColors._model.LoadGrid(param);
            InvokeWindow(NorenStores.NorenWindows.customizeColors, false, null);
        }

        public static void InvokeWindow_PropertyColumnChooser(object param)
        {
            if (NorenStores.NorenWindows.propertyColumnChooser == null)
            {
                NorenStores.NorenWindows.propertyColumnChooser = new PropertyColumnChooser();
            }
            // The param becomes the chooser's DataContext; null is accepted here.
            NorenStores.NorenWindows.propertyColumnChooser.DataContext = param;
            InvokeWindow(NorenStores.NorenWindows.propertyColumnChooser, false, null);
        }

        public static void InvokeWindow_SecureUrlLauncher(string strUrl, string strUserId, string strSession, int iType, string strParam, bool bOpenExternal)
        {
            if (NorenStores.NorenWindows.secureUrlLauncher == null)
            {
                NorenStores.NorenWindows.secureUrlLauncher = new SecureUrlLancher();
            }
            // The last flag passed is the inverse of bOpenExternal.
            NorenStores.NorenWindows.secureUrlLauncher.SetValues(strUrl, strUserId, strSession, iType, strParam, !bOpenExternal);
            InvokeWindow(NorenStores.NorenWindows.secureUrlLauncher, false, null);
        }

        public static void InvokeWindow_RoleManager()
        {
            if (NorenStores.NorenWindows.roleManagerWindow == null)
            {
                NorenStores.NorenWindows.roleManagerWindow = new RoleManagerWindow();
            }
            // Roles are refreshed before the window is shown.
            NorenStores.roleManagerViewModel.CMDRefreshRoles(null);
            InvokeWindow(NorenStores.NorenWindows.roleManagerWindow, false, null);
        }

        /// <summary>
        /// window to display login details 
        /// </summary>
        /// <param name="oParam"></param>
        public static void InvokeWindow_UserDetails(OmsProtos.UserDetails oParam, bool isToDisplay)
        {
            if (NorenStores.NorenWindows.dealerDetails == null)
            {
                NorenStores.NorenWindows.dealerDetails = new DealerDetails();
            }
          
            // UpdateUI(oParam) runs before any check, also for null. For a non-null user, a
            // display request is refused when its privilege value is lower than the logged-in
            // user's; e.g. 2 against 3 gives the warning and no window, after the first UpdateUI
            // has already run.
            NorenStores.dealerDetailsViewModel.UpdateUI(oParam);
            // added for delaer/user details display
            if (oParam != null)
            {
                if (isToDisplay && oParam.UserPrivilege < (uint)NorenStores.userData.UserPrivilege)
                {
                    UFT_Helper.ShowMessageBox(null, UI_Languages.WARNING, UI_Languages.ERROR_INSUFFICIENT_PRIVILEGE_EXTENDED, NorenConstants.IconType.WARNING);
                    return;
                }

                // The second UpdateUI passes !isToDisplay.
                NorenStores.dealerDetailsViewModel.UpdateUI(oParam, !isToDisplay);
            }
            InvokeWindow(NorenStores.NorenWindows.dealerDetails, false, null);
        }

        /// <summary>
        /// account details
        /// </summary>
        /// <param name="oParam"></param>
        public static void InvokeWindow_Account_Details(OmsProtos.ClientDetails oParam, bool isToDisplay)
        {
            if (NorenStores.NorenWindows.accountDetails == null)
            {
                NorenStores.NorenWindows.accountDetails = new AccountDetails();
            }
            // PopulateValues runs for any value, ToggleUi only for a non-null one.
            NorenStores.accountDetailsViewModel.PopulateValues(oParam);
            if (oParam != null)
            {
                NorenStores.accountDetailsViewModel.ToggleUi(oParam, isToDisplay);
            }
            InvokeWindow(NorenStores.NorenWindows.accountDetails, false, null);
        }

        /// <summary>
        /// invester details
        /// </summary>
        /// <param name="oParam"></param>
        public static void InvokeWindow_Investor_Details(OmsProtos.UserDetails oParam, bool isToDisplay)
        {
            if (NorenStores.NorenWindows.investorDetailsWindow == null)
            {
                NorenStores.NorenWindows.investorDetailsWindow = new InvestorDetailsWindow();
            }

            NorenStores.investorDetailsViewModel.FillData(oParam);

            if (oParam != null)
            {
                // The user details are wrapped in a new InvestorDetails for the second FillData,
                // and the accounts come from AcctIds.
                OmsProtos.InvestorDetails investorDet = new OmsProtos.InvestorDetails();
                investorDet.Userdetails = oParam;
                NorenStores.investorDetailsViewModel.FillAccounts(oParam.AcctIds, isToDisplay);
                NorenStores.investorDetailsViewModel.FillData(investorDet, isToDisplay);
            }

            InvokeWindow(NorenStores.NorenWindows.investorDetailsWindow, false, null);
        }

		/// <summary>
		/// assign account details
		/// </summary>
		/// <param name="oParam"></param>
		public static void InvokeWindow_AssignAccountDet(OmsProtos.UserDetails oParam, bool isial)
		{
			if (NorenStores.NorenWindows.assignAccount == null)
			{
				NorenStores.NorenWindows.assignAccount = new AssignAccount();
			}
            // Both the window and its view model are created lazily here.
            if (NorenStores.assignAccountViewModel == null)
            {
                NorenStores.assignAccountViewModel = new AssignAccountViewModel();
            }

			NorenStores.assignAccountViewModel.FillData(oParam);
			InvokeWindow(NorenStores.NorenWindows.assignAccount, false, null);
		}

        public static void InvokeWindow_ModifyAcceptReject(OmsProtos.BluBroadcastInfo BLUBcastInfo)
        {
            try
            {
                if (NorenStores.NorenWindows.modifyAcceptRejectWin == null)
                {
                    NorenStores.NorenWindows.modifyAcceptRejectWin = new ModifyAcceptRejectWin();
                }
				// The view is reset on each call; the window is invoked only when not visible, so
				// a visible one is not activated again, and FillData runs afterwards.
				NorenStores.modifyAcceptRejectViewModel.ResetView();
                if (!NorenStores.NorenWindows.modifyAcceptRejectWin.IsVisible)
                {
                    InvokeWindow(NorenStores.NorenWindows.modifyAcceptRejectWin, false, null);
                }
				NorenStores.modifyAcceptRejectViewModel.FillData(BLUBcastInfo);
            }
            catch (Exception ex) { }
        }

		// invoke a window for magnify trigger details
		public static void InvokeWindow_CreateMagDefWin(UFTConstants.GrpFormSource mDetails)
        {
            // The four magnify definition openers share createMagDefWin and reset it each time;
            // add and modify set the action type, while exercise and market maker fill the values
            // from mDetails.
            if (NorenStores.NorenWindows.createMagDefWin == null)
                NorenStores.NorenWindows.createMagDefWin = new CreateMagDefWin();

            NorenStores.createMagDefViewModel.ResetDefaultValues();
            NorenStores.createMagDefViewModel.SetTHMActionType(UFTConstants.THM_Action.AddMag);
            InvokeWindow(NorenStores.NorenWindows.createMagDefWin, false, null);
        }

        // invoke a window for magnify trigger details
        public static void InvokeWindow_EditMagDef(UFTConstants.GrpFormSource mDetails)
        {
            if (NorenStores.NorenWindows.createMagDefWin == null)
                NorenStores.NorenWindows.createMagDefWin = new CreateMagDefWin();

            NorenStores.createMagDefViewModel.ResetDefaultValues();
            NorenStores.createMagDefViewModel.SetTHMActionType(UFTConstants.THM_Action.ModMag);
            InvokeWindow(NorenStores.NorenWindows.createMagDefWin, false, null);
        }

        public static void InvokeWindow_ExerciseOption(UFTConstants.GrpFormSource mDetails)
        {
            if (NorenStores.NorenWindows.createMagDefWin == null)
                NorenStores.NorenWindows.createMagDefWin = new CreateMagDefWin();

            NorenStores.createMagDefViewModel.ResetDefaultValues();
            NorenStores.createMagDefViewModel.FillValuesOnCreateMag(mDetails);
            InvokeWindow(NorenStores.NorenWindows.createMagDefWin, false, null);
        }

        public static void InvokeWindow_MarkMakerDef(UFTConstants.GrpFormSource mDetails)
        {
            if (NorenStores.NorenWindows.createMagDefWin == null)
                NorenStores.NorenWindows.createMagDefWin = new CreateMagDefWin();

            NorenStores.createMagDefViewModel.ResetDefaultValues();
            NorenStores.createMagDefViewModel.FillValuesOnCreateMag(mDetails);
            InvokeWindow(NorenStores.NorenWindows.createMagDefWin, false, null);
        }

		/// <summary>
		/// Convert Amt to Qty window
		/// </summary>
		/// <param name="_Byamt"></param>
		/// <param name="_Byqty"></param>
		/// <param name="_isBid"></param>
		/// <param name="_mwItem"></param>
		public static void InvokeWindow_AmtToQtyCalc(UTF_EditBox _Byamt, UTF_EditBox _Byqty, bool _isBid, MarketWatchItem _mwItem)
		{
			// A null item opens nothing, and unsupported exchanges are skipped silently.
			if (_mwItem == null) return;

			if (DataValidator.IsSupportedExchange(_mwItem.Exchange))
			{
				// A new calculator is built on each call and shown modally only when its
				// genToolsObj setup returns true.
				AmtToQtyCalc win = new AmtToQtyCalc();
				if (!win.genToolsObj.InvokeWindow_AmtToQtyCalc(_Byamt, _Byqty, _isBid, _mwItem))
					return;
				win.ShowDialog();
			}
		}

        /// <summary>
        /// TPIN validation for a new order
        /// </summary>
        public static void InvokeWindow_TPinValidation(OmsProtos.PlaceOrderParams orderParams, ScripData scripData)
        {
            if (NorenStores.NorenWindows.tPinValidationWin == null)
            {
                NorenStores.NorenWindows.tPinValidationWin = new TPinValidationwin();
            }
            // The order and scrip are stored on the TPIN view model before the window is shown.
            NorenStores.tPinValidateViewModel._SetCurrObject(orderParams, scripData);
            InvokeWindow(NorenStores.NorenWindows.tPinValidationWin, false, null);
        }

        /// <summary>
        /// TPIN validation for a modified order
        /// </summary>
        public static void InvokeWindow_TPinValidation(OmsProtos.ModifyOrderParams orderParams, ScripData scripData, OrderBookItem obItem)
        {
            if (NorenStores.NorenWindows.tPinValidationWin == null)
            {
                NorenStores.NorenWindows.tPinValidationWin = new TPinValidationwin();
            }
            // The modify overload also hands the order book row to the view model.
            NorenStores.tPinValidateViewModel._SetCurrObject(orderParams, scripData, obItem);
            InvokeWindow(NorenStores.NorenWindows.tPinValidationWin, false, null);
        }

        public static void InvokeWindow_InteropParams(UFTConstants.interopParam mDetails)
        {
        }
        #endregion


        #region weblinks method
        /// <summary>
        /// open weblinks window
        /// </summary>
        /// <param name="param"></param>
        public static void InvokeWebLinksWin(object param)
        {
            if (NorenStores.NorenWindows.webLinksWin == null)
            {
                NorenStores.NorenWindows.webLinksWin = new WebLinksWin();
            }

            // With bPreLoad true, InvokeWindow never calls OnShowWindow, so ShowWindowEvent is
            // called directly after it.
            InvokeWindow(NorenStores.NorenWindows.webLinksWin, true, new object[] { param });
            NorenStores.NorenWindows.webLinksWin.ShowWindowEvent(null);
        }
        #endregion

    }
}
