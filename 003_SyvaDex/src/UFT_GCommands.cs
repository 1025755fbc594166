/*
 * Builds the application's named commands, each an RCommand<object> that pairs a label with a
 * handler method, and keeps them in public properties or in private fields reached through Get and
 * Set methods. Most handlers look at the runtime type of the command parameter: a market watch
 * row, a book row, a position, an order entry view model, a string or an object array. They then
 * pass the item they find to UFT_Invoker or to a store in NorenStores, which opens a window,
 * plugin, chart or order page. When the parameter carries no usable item, most order handlers use
 * the selected market watch item only if the parameter's text equals UFTConstants.wR7, and pass
 * null otherwise. The generic helpers acig and acih create a window of a given type when none is
 * passed in and register it in NorenStores.NorenWindows.windowObjects under a keyword. The public
 * acif flag is the state that ToggleMarketMode flips and pushes into the market mode, the snap
 * quote store and the settings store.
 */
using DevExpress.Xpf.Docking;
using MilaBex;
using SyreVex;
using NorenRTD;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed partial class UFT_GCommands
    {
        /// <summary>
        /// Holds the UTILITIES command, which opens the order history window; it is assigned in the
        /// constructor through SetUtilityCommand and read through GetUtilityCommand.
        /// </summary>
        private RCommand<object> utilityCommand;

        /// <summary>
        /// Holds the BOOK - VIEW 2 command, whose handler opens the block basket window with the
        /// command parameter.
        /// </summary>
        private RCommand<object> bookViewCommand;

        /// <summary>
        /// Holds the MARKET WATCH - OPTION CHAIN command, which starts the OptionChain plugin with
        /// empty PluginParameters.
        /// </summary>
        private RCommand<object> optionChainPluginCommand;

        /// <summary>
        /// Holds the first of seven WATCH LIST commands. Each of watchList1Command to
        /// watchList7Command opens the watch list for the matching UFTConstants.xe value,
        /// WatchListN1 to WatchListN7.
        /// </summary>
        private RCommand<object> watchList1Command;

        /// <summary>
        /// Second WATCH LIST command, bound to WatchListN2.
        /// </summary>
        private RCommand<object> watchList2Command;

        /// <summary>
        /// Third WATCH LIST command, bound to WatchListN3.
        /// </summary>
        private RCommand<object> watchList3Command;

        /// <summary>
        /// Fourth WATCH LIST command, bound to WatchListN4.
        /// </summary>
        private RCommand<object> watchList4Command;

        /// <summary>
        /// Fifth WATCH LIST command, bound to WatchListN5.
        /// </summary>
        private RCommand<object> watchList5Command;

        /// <summary>
        /// Sixth WATCH LIST command, bound to WatchListN6.
        /// </summary>
        private RCommand<object> watchList6Command;

        /// <summary>
        /// Seventh WATCH LIST command, bound to WatchListN7.
        /// </summary>
        private RCommand<object> watchList7Command;

        /// <summary>
        /// Each command pairs a label with its handler. Several labels, such as "GENERAL", are
        /// shared by many commands, so a label does not identify a command. OpenWatchChart backs both the
        /// market-watch chart command and one GENERAL command.
        /// </summary>
        public UFT_GCommands()
        {
            // RemoveScrip takes a group name as a string, or as a list of strings. The next three
            // handlers take a MarketWatchItem, or fall back to the current market watch selection
            // when the parameter is anything else.
            Iil11Ilili1I = new RCommand<object>("MARKET WATCH - REMOVE SCRIP", RemoveScrip);
            iili1l1lI1Ii = new RCommand<object>("MARKET WATCH - SCRIP INFO", OpenScripProperties);
            I1i1lii1IlIi = new RCommand<object>("MARKET WATCH - CHARTS", OpenWatchChart);
            iI11I1l1IlIi = new RCommand<object>("MARKET WATCH - TRADES", OpenScripTrades);
            lIi11lIli1iI = new RCommand<object>("GENERAL", OpenWatchChart);
            // Commands backed by a private field are assigned through their Set method, not a
            // property. The same holds below for the book view, option chain plugin and watch list
            // commands.
            SetUtilityCommand(new RCommand<object>("UTILITIES", OpenUtilityWindow));
            IilIiIllil11 = new RCommand<object>("UTILITIES - VIEW 1", OpenPositionAlerts);
            llIliIi1il11 = new RCommand<object>("UTILITIES - VIEW 2", OpenPositionAlertInterop);
            Il1ll1lIll11 = new RCommand<object>("GENERAL", OpenCircuitAlertInterop);
            cmdOpenAboutApp = new RCommand<object>("GENERAL", OpenAbout);
            I1ilIlI11Iii = new RCommand<object>("GENERAL", OpenWebLinks);
            lIIilIliIl11 = new RCommand<object>("GENERAL", GoToLogin);
            liiiiiili1i1 = new RCommand<object>("GENERAL", OpenSettings);
            // acin starts NorenReleaseCheck.exe from the Plugins folder under the base directory,
            // after checking that both the folder and the file exist.
            I11IIi1I1iil = new RCommand<object>("GENERAL", acin);
            cmdLogout = new RCommand<object>("GENERAL", Logout);
            Iii1i1iIiilI = new RCommand<object>("GENERAL", OpenChartManager);
            cmdOpenDiagnostics = new RCommand<object>("GENERAL", OpenDiagnostics);
            // Each ORDER ENTRY pair wires a buy and a sell handler for one page kind. The plain
            // label is the standard page, and the suffixes 2 to 6 are the from-key, CO, BO,
            // conditional and BL pages, in that order.
            IlIlIil11lIl = new RCommand<object>("ORDER ENTRY", OpenBuyOrder);
            i111I11iiII1 = new RCommand<object>("ORDER ENTRY", OpenSellOrder);
            l1il1iIilii1 = new RCommand<object>("ORDER ENTRY - 2", OpenBuyOrderFromKey);
            I11liilIll1I = new RCommand<object>("ORDER ENTRY - 2", OpenSellOrderFromKey);
            ll1lI1l1ili1 = new RCommand<object>("ORDER ENTRY - 3", OpenBuyCOOrder);
            IlIlli11II11 = new RCommand<object>("ORDER ENTRY - 3", OpenSellCOOrder);
            IliiiIi1111i = new RCommand<object>("ORDER ENTRY - 4", OpenBuyBOOrder);
            l1IIIliIl1IIi = new RCommand<object>("ORDER ENTRY - 4", OpenSellBOOrder);
            l1IlliIiIi1i = new RCommand<object>("ORDER ENTRY - 5", OpenBuyConditionalOrder);
            l1i1liiIllili = new RCommand<object>("ORDER ENTRY - 5", OpenSellConditionalOrder);
            iIlIiiI11l1l = new RCommand<object>("ORDER ENTRY - 6", OpenBuyBLOrder);
            iIlll1ilil11 = new RCommand<object>("ORDER ENTRY - 6", OpenSellBLOrder);
            // The OFS command validates the exchange and the place flag of the market watch item
            // before it opens the shared OFS window.
            IIIII1lIll1l = new RCommand<object>("OFS ORDER ENTRY", OpenOFSOrder);
            // Labels and handlers here come from different vocabularies: the RENEW REPORT pair
            // opens basket entry windows, TICK DATA opens the CO basket entry and OS opens the BO
            // basket entry. Read the handler, not the label, to know what runs.
            iIIiIiilIlil = new RCommand<object>("RENEW REPORT - 1", OpenBasketEntry);
            l1l1IIlli1Iil = new RCommand<object>("RENEW REPORT - 2", OpenAmoBasketEntry);
            l1Il1I1ilii1i = new RCommand<object>("TICK DATA", OpenCOBasketEntry);
            l11IIIIIlilII = new RCommand<object>("OS", OpenBOBasketEntry);
            IiI1iI1lIl11 = new RCommand<object>("BOOK - VIEW 1", OpenAmoAndBasketTransactions);
            SetBookViewCommand(new RCommand<object>("BOOK - VIEW 2", OpenBlockBasket));
            // CHARTS opens whatever chart is currently selected. The numbered CHARTS commands
            // below open chart layouts 1 to 3 and the web chart.
            IiiiIilil1il = new RCommand<object>("CHARTS", OpenSelectedChart);
            II11i1iII1Il = new RCommand<object>("UTILITIES - VIEW 3", OpenExclusionList);
            IlIliilI11I1 = new RCommand<object>("EDIS REPORT", GenerateEDisReport);
            Iii1llIi1IIi = new RCommand<object>("EDIS REPORT", ShowEDisReport);
            l1li1lliIiil = new RCommand<object>("CHARTS - 1", OpenDockChart);
            Ii1iI1llIlil = new RCommand<object>("CHARTS - 2", OpenCandleChart);
            l1lll111Il11I = new RCommand<object>("CHARTS - 3", OpenVwapChart);
            l1lllilii1I1 = new RCommand<object>("CHARTS - 4", OpenWebChart);
            // The twelve CHARTS WINDOW, CHARTS SIDE PANEL and CHARTS SETTINGS commands form a
            // grid. There are three UFTConstants.xc targets, and each is paired with one of four
            // UFTConstants.xd sections.
            l1i1IIIl1i1I = new RCommand<object>("CHARTS WINDOW - GENERAL", OpenChartsWindowGeneral);
            IIl111liIlli = new RCommand<object>("CHARTS WINDOW - INSTRUMENTS", OpenChartsWindowInstruments);
            l1i1iiIliIIii = new RCommand<object>("CHARTS WINDOW - INDICATORS", OpenChartsWindowIndicators);
            l1IiiI1IlI1I = new RCommand<object>("CHARTS WINDOW - TIMEFRAMES", OpenChartsWindowTimeframes);
            l1Ii1lilllll = new RCommand<object>("CHARTS SIDE PANEL - GENERAL", OpenChartsSidePanelGeneral);
            iiIll1111i1l = new RCommand<object>("CHARTS SIDE PANEL - INSTRUMENTS", OpenChartsSidePanelInstruments);
            ii1iIIi11i1i = new RCommand<object>("CHARTS SIDE PANEL - INDICATORS", OpenChartsSidePanelIndicators);
            iiilIl11i111 = new RCommand<object>("CHARTS SIDE PANEL - TIMEFRAMES", OpenChartsSidePanelTimeframes);
            I11iIl1i1iIl = new RCommand<object>("CHARTS SETTINGS - GENERAL", OpenChartsSettingsGeneral);
            l1IIiIlliiil = new RCommand<object>("CHARTS SETTINGS - INSTRUMENTS", OpenChartsSettingsInstruments);
            lIiiiiIl1I1i = new RCommand<object>("CHARTS SETTINGS - INDICATORS", OpenChartsSettingsIndicators);
            iIIilIiIi111 = new RCommand<object>("CHARTS SETTINGS - TIMEFRAMES", OpenChartsSettingsTimeframes);
            i1li11IllII1 = new RCommand<object>("CHART TEMPLATES", OpenChartTemplates);
            ll11liIiliIi = new RCommand<object>("GENERAL", OpenChartTools);
            // The two plugin commands start the OptionChain and MarketWatch plugins, each with a
            // fresh, empty PluginParameters object.
            SetOptionChainPluginCommand(new RCommand<object>("MARKET WATCH - OPTION CHAIN", OpenOptionChainPlugin));
            iiii11IIlill = new RCommand<object>("MARKET WATCH - NEW", OpenMarketWatchPlugin);
            // The ORDERS pair opens AMO order pages. It accepts a MarketWatchItem directly and
            // otherwise uses the wR7 selection fallback.
            liI1iilliIil = new RCommand<object>("ORDERS", OpenBuyAmoOrder);
            IiIIl11l1iII = new RCommand<object>("ORDERS", OpenSellAmoOrder);
            l1l1IliIiIl1i = new RCommand<object>("BASKET ORDER", OpenBuyBluOrder);
            l1Ill1iIiIliI = new RCommand<object>("BASKET ORDER", OpenSellBluOrder);
            // Both SCRIPT LOGIN handlers build a launch string from stored user values for OStype
            // users with accounts. In every other case they fall back to the secure URL launcher.
            l1ii1llIlll1i = new RCommand<object>("SCRIPT LOGIN", acks);
            Il1liIl1Il11 = new RCommand<object>("SCRIPT LOGIN", ackt);
            // ToggleMarketMode flips the acif field, then writes the negated value into three
            // places.
            i1lii1IiIi11 = new RCommand<object>("GENERAL", ToggleMarketMode);
            l1lIl1l1i1l11 = new RCommand<object>("SCAN", OpenScanner);
            // The four DEFAULT CHART commands share one label but call four different invokers,
            // each with a different xd section.
            iIlIilli1lii = new RCommand<object>("DEFAULT CHART", ShowChartGeneralPanel);
            i1IlIl11iIil = new RCommand<object>("DEFAULT CHART", ShowChartIndicatorsPanel);
            l1i1liIii1il = new RCommand<object>("DEFAULT CHART", ShowChartInstrumentsPanel);
            I11111l1ll11 = new RCommand<object>("DEFAULT CHART", ShowChartTimeframesPanel);
            // These three selection commands act on NorenStores.openBluBookViewModel, and the
            // first also acts on the line book view model.
            iIiI1I1Iiill = new RCommand<object>("SELECTED ITEM", ProcessSelectedItem);
            l1llII1l11i1 = new RCommand<object>("CLEAR SELECTION", ClearSelection);
            i1llIIlllIil = new RCommand<object>("SELECTED ROW", ProcessSelectedRow);
            // RunStartup starts the pipe server only when no client is connected.
            lIiliiill1l1 = new RCommand<object>("GENERAL", RunStartup);
            Iiiiili1IIIl = new RCommand<object>("LOADERS", LoadScripDetails);
            // Each watch list command is assigned through its own setter, in numeric order.
            SetWatchList1Command(new RCommand<object>("WATCH LIST", OpenWatchList1));
            SetWatchList2Command(new RCommand<object>("WATCH LIST", OpenWatchList2));
            SetWatchList3Command(new RCommand<object>("WATCH LIST", OpenWatchList3));
            SetWatchList4Command(new RCommand<object>("WATCH LIST", OpenWatchList4));
            SetWatchList5Command(new RCommand<object>("WATCH LIST", OpenWatchList5));
            SetWatchList6Command(new RCommand<object>("WATCH LIST", OpenWatchList6));
            SetWatchList7Command(new RCommand<object>("WATCH LIST", OpenWatchList7));
            // The quick order command never checks wR7: it always falls back to the selected
            // market watch item.
            l1il1IIi1iI1l = new RCommand<object>("MARKET WATCH - ORDER", OpenQuickOrder);
            // This is the role-checked variant of the keyword window opener wired up at the end of
            // this constructor.
            l11IiIlIllli = new RCommand<object>("GENERAL", OpenRoleWindowByKeyword);
            II1i11IiiliI = new RCommand<object>("GENERAL", OpenOptionChain);
            // This command uses the wc constant as its label, which is the same value OpenWatchChart checks
            // as a permission.
            l1Il1ilIlIlIi = new RCommand<object>(UFTConstants.wc, OpenScripChart);
            // The order alert command first tries to activate an existing market watch panel and
            // opens the alert window only when none is found.
            iliii11liI11 = new RCommand<object>("GENERAL", OpenOrderAlert);
            iI111I1I1iil = new RCommand<object>("OPTION CHAIN", OpenOptionChainWebLink);
            // This keyword opener performs no role check, unlike the OpenRoleWindowByKeyword
            // command above.
            l11lill1iiill = new RCommand<object>("GENERAL", OpenWindowByKeyword);
        }

        /// <summary>
        /// MARKET WATCH - CHARTS command, handled by OpenWatchChart.
        /// </summary>
        public RCommand<object> I1i1lii1IlIi { get; set; }
        
        /// <summary>
        /// GENERAL command that runs the same OpenWatchChart handler as the MARKET WATCH - CHARTS
        /// command, so both follow the same role and setting checks.
        /// </summary>
        public RCommand<object> lIi11lIli1iI { get; set; }
        
        /// <summary>
        /// MARKET WATCH - TRADES command, which opens the trades plugin for a market watch item.
        /// </summary>
        public RCommand<object> iI11I1l1IlIi { get; set; }

        /// <summary>
        /// Returns the UTILITIES command stored in utilityCommand.
        /// </summary>
        public RCommand<object> GetUtilityCommand() { return utilityCommand; }

        public void SetUtilityCommand(RCommand<object> command) { utilityCommand = command; }

        /// <summary>
        /// UTILITIES - VIEW 1 command, which opens the position alerts window.
        /// </summary>
        public RCommand<object> IilIiIllil11 { get; set; }

        /// <summary>
        /// UTILITIES - VIEW 2 command, which opens the position alert interop window.
        /// </summary>
        public RCommand<object> llIliIi1il11 { get; set; }

        /// <summary>
        /// GENERAL command that opens the circuit alert interop window.
        /// </summary>
        public RCommand<object> Il1ll1lIll11 { get; set; }

        /// <summary>
        /// GENERAL command that opens the settings window.
        /// </summary>
        public RCommand<object> liiiiiili1i1 { get; set; }

        /// <summary>
        /// GENERAL command that runs acin, the release check plugin launcher.
        /// </summary>
        public RCommand<object> I11IIi1I1iil { get; set; }

        /// <summary>
        /// GENERAL command whose handler exits to the login screen without passing any text.
        /// </summary>
        public RCommand<object> cmdLogout { get; set; }

        /// <summary>
        /// MARKET WATCH - REMOVE SCRIP command, handled by RemoveScrip.
        /// </summary>
        public RCommand<object> Iil11Ilili1I { get; set; }

        /// <summary>
        /// MARKET WATCH - SCRIP INFO command, which opens scrip properties for a row, an order's
        /// market watch item or the current selection.
        /// </summary>
        public RCommand<object> iili1l1lI1Ii { get; set; }

        /// <summary>
        /// ORDER ENTRY buy command, handled by OpenBuyOrder.
        /// </summary>
        public RCommand<object> IlIlIil11lIl { get; set; }

        /// <summary>
        /// ORDER ENTRY sell command, handled by OpenSellOrder.
        /// </summary>
        public RCommand<object> i111I11iiII1 { get; set; }

        /// <summary>
        /// ORDER ENTRY - 2 buy command, handled by OpenBuyOrderFromKey.
        /// </summary>
        public RCommand<object> l1il1iIilii1 { get; set; }

        /// <summary>
        /// ORDER ENTRY - 2 sell command, handled by OpenSellOrderFromKey.
        /// </summary>
        public RCommand<object> I11liilIll1I { get; set; }

        /// <summary>
        /// ORDER ENTRY - 3 buy command for the CO order page.
        /// </summary>
        public RCommand<object> ll1lI1l1ili1 { get; set; }

        /// <summary>
        /// ORDER ENTRY - 3 sell command for the CO order page.
        /// </summary>
        public RCommand<object> IlIlli11II11 { get; set; }

        /// <summary>
        /// ORDER ENTRY - 4 buy command for the BO order page.
        /// </summary>
        public RCommand<object> IliiiIi1111i { get; set; }

        /// <summary>
        /// ORDER ENTRY - 4 sell command for the BO order page.
        /// </summary>
        public RCommand<object> l1IIIliIl1IIi { get; set; }

        /// <summary>
        /// ORDER ENTRY - 5 buy command for the conditional order page.
        /// </summary>
        public RCommand<object> l1IlliIiIi1i { get; set; }

        /// <summary>
        /// ORDER ENTRY - 5 sell command for the conditional order page.
        /// </summary>
        public RCommand<object> l1i1liiIllili { get; set; }

        /// <summary>
        /// ORDER ENTRY - 6 buy command for the BL order page.
        /// </summary>
        public RCommand<object> iIlIiiI11l1l { get; set; }

        /// <summary>
        /// ORDER ENTRY - 6 sell command for the BL order page.
        /// </summary>
        public RCommand<object> iIlll1ilil11 { get; set; }

        /// <summary>
        /// OFS ORDER ENTRY command, handled by OpenOFSOrder.
        /// </summary>
        public RCommand<object> IIIII1lIll1l { get; set; }

        /// <summary>
        /// RENEW REPORT - 1 command, which opens the basket entry with false as its first flag.
        /// </summary>
        public RCommand<object> iIIiIiilIlil { get; set; }

        /// <summary>
        /// Returns the BOOK - VIEW 2 command stored in bookViewCommand.
        /// </summary>
        public RCommand<object> GetBookViewCommand() { return bookViewCommand; }

        public void SetBookViewCommand(RCommand<object> command) { bookViewCommand = command; }

        /// <summary>
        /// RENEW REPORT - 2 command, which opens the basket entry with true as its first flag.
        /// </summary>
        public RCommand<object> l1l1IIlli1Iil { get; set; }

        /// <summary>
        /// TICK DATA command, which opens the CO basket entry with the command parameter.
        /// </summary>
        public RCommand<object> l1Il1I1ilii1i { get; set; }

        /// <summary>
        /// OS command, which opens the BO basket entry with the command parameter.
        /// </summary>
        public RCommand<object> l11IIIIIlilII { get; set; }

        /// <summary>
        /// BOOK - VIEW 1 command, which opens the AMO and basket transactions window and ignores
        /// its parameter.
        /// </summary>
        public RCommand<object> IiI1iI1lIl11 { get; set; }

        /// <summary>
        /// CHARTS command, which opens the selected chart.
        /// </summary>
        public RCommand<object> IiiiIilil1il { get; set; }

        /// <summary>
        /// CHARTS - 1 command, which opens numbered chart 1.
        /// </summary>
        public RCommand<object> l1li1lliIiil { get; set; }

        /// <summary>
        /// CHARTS - 2 command, which opens numbered chart 2.
        /// </summary>
        public RCommand<object> Ii1iI1llIlil { get; set; }

        /// <summary>
        /// CHARTS - 3 command, which opens numbered chart 3.
        /// </summary>
        public RCommand<object> l1lll111Il11I { get; set; }

        /// <summary>
        /// CHARTS - 4 command, which opens the web chart through its own invoker instead of a
        /// number.
        /// </summary>
        public RCommand<object> l1lllilii1I1 { get; set; }

        /// <summary>
        /// GENERAL command that opens the About window with false.
        /// </summary>
        public RCommand<object> cmdOpenAboutApp { get; set; }

        /// <summary>
        /// GENERAL command that passes its parameter to the web links window.
        /// </summary>
        public RCommand<object> I1ilIlI11Iii { get; set; }

        /// <summary>
        /// GENERAL command that exits to login and passes along the parameter's text.
        /// </summary>
        public RCommand<object> lIIilIliIl11 { get; set; }

        /// <summary>
        /// UTILITIES - VIEW 3 command, which opens the exclusion list window.
        /// </summary>
        public RCommand<object> II11i1iII1Il { get; set; }

        /// <summary>
        /// EDIS REPORT command that generates the eDIS report from its parameter.
        /// </summary>
        public RCommand<object> IlIliilI11I1 { get; set; }

        /// <summary>
        /// EDIS REPORT command that generates the file report and ignores its parameter.
        /// </summary>
        public RCommand<object> Iii1llIi1IIi { get; set; }

        /// <summary>
        /// GENERAL command that opens the diagnostics window with false.
        /// </summary>
        public RCommand<object> cmdOpenDiagnostics { get; set; }

        /// <summary>
        /// GENERAL command whose handler calls UFT_Invoker.CreateUnlockUFT.
        /// </summary>
        public RCommand<object> Iii1i1iIiilI { get; set; }

        /// <summary>
        /// CHART TEMPLATES command, which opens the chart templates window.
        /// </summary>
        public RCommand<object> i1li11IllII1 { get; set; }

        /// <summary>
        /// Charts window command with the GeneralParameters section.
        /// </summary>
        public RCommand<object> l1i1IIIl1i1I { get; set; }

        /// <summary>
        /// Charts window command with the Instruments section.
        /// </summary>
        public RCommand<object> IIl111liIlli { get; set; }

        /// <summary>
        /// Charts window command with the Indicators section.
        /// </summary>
        public RCommand<object> l1i1iiIliIIii { get; set; }

        /// <summary>
        /// Charts window command with the Timeframes section.
        /// </summary>
        public RCommand<object> l1IiiI1IlI1I { get; set; }

        /// <summary>
        /// Charts side panel command with the GeneralParameters section.
        /// </summary>
        public RCommand<object> l1Ii1lilllll { get; set; }

        /// <summary>
        /// Charts side panel command with the Instruments section.
        /// </summary>
        public RCommand<object> iiIll1111i1l { get; set; }

        /// <summary>
        /// Charts side panel command with the Indicators section.
        /// </summary>
        public RCommand<object> ii1iIIi11i1i { get; set; }

        /// <summary>
        /// Charts side panel command with the Timeframes section.
        /// </summary>
        public RCommand<object> iiilIl11i111 { get; set; }

        /// <summary>
        /// Charts settings command with the GeneralParameters section.
        /// </summary>
        public RCommand<object> I11iIl1i1iIl { get; set; }

        /// <summary>
        /// Charts settings command with the Instruments section.
        /// </summary>
        public RCommand<object> l1IIiIlliiil { get; set; }

        /// <summary>
        /// Charts settings command with the Indicators section.
        /// </summary>
        public RCommand<object> lIiiiiIl1I1i { get; set; }

        /// <summary>
        /// Charts settings command with the Timeframes section.
        /// </summary>
        public RCommand<object> iIIilIiIi111 { get; set; }

        /// <summary>
        /// GENERAL command whose handler calls UFT_Invoker.InvokeSpotRates.
        /// </summary>
        public RCommand<object> ll11liIiliIi { get; set; }

        /// <summary>
        /// Returns the option chain plugin command stored in optionChainPluginCommand.
        /// </summary>
        public RCommand<object> GetOptionChainPluginCommand() { return optionChainPluginCommand; }

        public void SetOptionChainPluginCommand(RCommand<object> command) { optionChainPluginCommand = command; }

        /// <summary>
        /// MARKET WATCH - NEW command, which starts the MarketWatch plugin.
        /// </summary>
        public RCommand<object> iiii11IIlill { get; set; }

        /// <summary>
        /// ORDERS buy command for the AMO order page.
        /// </summary>
        public RCommand<object> liI1iilliIil { get; set; }

        /// <summary>
        /// ORDERS sell command for the AMO order page.
        /// </summary>
        public RCommand<object> IiIIl11l1iII { get; set; }

        /// <summary>
        /// MARKET WATCH - ORDER command, which opens the quick order page.
        /// </summary>
        public RCommand<object> l1il1IIi1iI1l { get; set; }
        
        /// <summary>
        /// BASKET ORDER buy command, handled by OpenBuyBluOrder.
        /// </summary>
        public RCommand<object> l1l1IliIiIl1i { get; set; }



        /// <summary>
        /// BASKET ORDER sell command, handled by OpenSellBluOrder.
        /// </summary>
        public RCommand<object> l1Ill1iIiIliI { get; set; }



        /// <summary>
        /// SCRIPT LOGIN command handled by acks, which launches with an HMAC-based value or falls
        /// back to launcher mode 1.
        /// </summary>
        public RCommand<object> l1ii1llIlll1i { get; set; }



        /// <summary>
        /// SCRIPT LOGIN command handled by ackt, which launches from four stored values or falls
        /// back to launcher mode 2.
        /// </summary>
        public RCommand<object> Il1liIl1Il11 { get; set; }



        /// <summary>
        /// GENERAL command that flips acif through ToggleMarketMode.
        /// </summary>
        public RCommand<object> i1lii1IiIi11 { get; set; }
        
        /// <summary>
        /// SCAN command, which opens the scanner window for privileged users only.
        /// </summary>
        public RCommand<object> l1lIl1l1i1l11 { get; set; }



        /// <summary>
        /// GENERAL command that picks between the two option chain windows by privilege and role.
        /// </summary>
        public RCommand<object> II1i11IiiliI { get; set; }

        
        /// <summary>
        /// DEFAULT CHART command that opens chart settings with the GeneralParameters section.
        /// </summary>
        public RCommand<object> iIlIilli1lii { get; set; }

        
        /// <summary>
        /// DEFAULT CHART command that opens the chart settings panel with the Indicators section.
        /// </summary>
        public RCommand<object> i1IlIl11iIil { get; set; }



        /// <summary>
        /// DEFAULT CHART command that opens the custom column window with the Instruments section.
        /// </summary>
        public RCommand<object> l1i1liIii1il { get; set; }

        
        /// <summary>
        /// DEFAULT CHART command that opens the customize colors window with the Timeframes
        /// section.
        /// </summary>
        public RCommand<object> I11111l1ll11 { get; set; }



        /// <summary>
        /// SELECTED ITEM command, which modifies the first selection it finds in the Blu or line
        /// books.
        /// </summary>
        public RCommand<object> iIiI1I1Iiill { get; set; }

        
        /// <summary>
        /// CLEAR SELECTION command, which clears the Blu book's SelectedItem.
        /// </summary>
        public RCommand<object> l1llII1l11i1 { get; set; }



        /// <summary>
        /// SELECTED ROW command, which loads lines for the selected Blu basket.
        /// </summary>
        public RCommand<object> i1llIIlllIil { get; set; }
        
        /// <summary>
        /// GENERAL command that runs the startup connection check.
        /// </summary>
        public RCommand<object> lIiliiill1l1 { get; set; }


        /// <summary>
        /// LOADERS command that passes a MarketWatchItem to the favourite scrip store.
        /// </summary>
        public RCommand<object> Iiiiili1IIIl { get; set; }

        /// <summary>
        /// Returns the first watch list command; the six pairs that follow repeat this pattern for
        /// lists 2 to 7.
        /// </summary>
        public RCommand<object> GetWatchList1Command() { return watchList1Command; }

        public void SetWatchList1Command(RCommand<object> command) { watchList1Command = command; }

        public RCommand<object> GetWatchList2Command() { return watchList2Command; }

        public void SetWatchList2Command(RCommand<object> command) { watchList2Command = command; }

        public RCommand<object> GetWatchList3Command() { return watchList3Command; }

        public void SetWatchList3Command(RCommand<object> command) { watchList3Command = command; }

        public RCommand<object> GetWatchList4Command() { return watchList4Command; }

        public void SetWatchList4Command(RCommand<object> command) { watchList4Command = command; }

        public RCommand<object> GetWatchList5Command() { return watchList5Command; }

        public void SetWatchList5Command(RCommand<object> command) { watchList5Command = command; }

        public RCommand<object> GetWatchList6Command() { return watchList6Command; }

        public void SetWatchList6Command(RCommand<object> command) { watchList6Command = command; }
      
        public RCommand<object> GetWatchList7Command() { return watchList7Command; }

        public void SetWatchList7Command(RCommand<object> command) { watchList7Command = command; }

        /// <summary>
        /// GENERAL command that activates a market watch panel or opens the order alert window.
        /// </summary>
        public RCommand<object> iliii11liI11 { get; set; }

        /// <summary>
        /// OPTION CHAIN command that opens the wOptionChain1 web link.
        /// </summary>
        public RCommand<object> iI111I1I1iil { get; set; }

        /// <summary>
        /// GENERAL command that opens a window by keyword without a role check.
        /// </summary>
        public RCommand<object> l11lill1iiill { get; set; }

        #region Charts



        /// <summary>
        /// Chart command labelled with UFTConstants.wc and handled by OpenScripChart.
        /// </summary>
        public RCommand<object> l1Il1ilIlIlIi { get; set; }



        /// <summary>
        /// GENERAL command that opens a window by keyword after an optional role check.
        /// </summary>
        public RCommand<object> l11IiIlIllli { get; set; }

        #endregion

        #region 
        /// <summary>
        /// Returns result cast to T when it is not null. Otherwise it builds and runs a compiled
        /// expression that calls window_type's parameterless constructor, then registers the new
        /// object under winKeyword unless that key is already present. The license check runs only
        /// on this create path. When it fails, default(T) is returned and nothing is created or
        /// registered. If the keyword already exists, the new object is still returned but the old
        /// one stays registered, so callers must keep the returned value themselves.
        /// </summary>
        public static T acig<T>(Object result, System.String winKeyword, System.Type window_type)
        {
            T finalResult = (T)result;

            if (finalResult == null)
            {

                // The check comes before construction, so a window type whose license segment is
                // not enabled is never instantiated.
                if (!CheckEnterpriseVuiLicense(window_type))
                    return default;

                // Expression.New needs window_type to have a public parameterless constructor, and
                // Lambda<Func<T>> needs the new object's type to be assignable to T; if either
                // fails, building the expression throws. The expression is rebuilt and compiled on
                // every create call.
                finalResult = System.Linq.Expressions.Expression.Lambda<Func<T>>(System.Linq.Expressions.Expression.New(window_type)).Compile()();

                // The ContainsKey guard keeps the first registration, so a later object created
                // under the same keyword is returned without being stored.
                if (!NorenStores.NorenWindows.windowObjects.ContainsKey(winKeyword))
                    NorenStores.NorenWindows.windowObjects.Add(winKeyword, finalResult);

            }



            return finalResult;
        }

        /// <summary>
        /// Looks for a public property named EnterpriseLicenseSKU on window_type and reads it with
        /// a null target, as a static value. If the value is a non-empty string, the check passes
        /// only when that string is in the user's EnabledSegSet. A type with no such property, or
        /// whose value is null, empty or not a string, passes.
        /// </summary>
        private static bool CheckEnterpriseVuiLicense(System.Type window_type)
        {
            PropertyInfo enterprisePropInfo = window_type.GetProperty("EnterpriseLicenseSKU");
            string licenseSku = enterprisePropInfo?.GetValue(null) as String;
            if (!string.IsNullOrEmpty(licenseSku))
            {
                return NorenStores.userData.EnabledSegSet.Contains(licenseSku);
            }

            return true;
        }
        #endregion End Region


        #region Diagnostics
        public void OpenWindowByKeyword(Object obj)
        {
            // A null parameter opens nothing, and so does an empty array below.
            if (obj == null)
                return;
            string winKeyWord; object[] extra_posn_params = null;
            object[] mainParams = obj as object[];

            if (mainParams != null)
            {
                if (mainParams.Length == 0)
                    return;
                // A first element that is not a string becomes null here and is rejected by the
                // empty check that follows.
                winKeyWord = mainParams[0] as System.String;

            }
            else
            {
                winKeyWord = obj as System.String;
            }

            // Example: a bare string "K" opens K with null extra parameters, and { "K", 5, true }
            // opens K with [5, true].
            if (System.String.IsNullOrEmpty(winKeyWord)) return;
            if (mainParams is { Length: > 1 })
            {
                // The range copies elements from index 1 to the end into a new array, so the
                // keyword itself is not passed on. A one-element array leaves extra_posn_params
                // null.
                extra_posn_params = mainParams[1..];
            }

            this.OpenWindow(winKeyWord, extra_posn_params);
        }

        /// <summary>
        /// Bound to the UTILITIES command. It ignores its parameter and opens the order history
        /// window.
        /// </summary>
        private void OpenUtilityWindow
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeWindow_OrderHistory();
        }
        
        /// <summary>
        /// Ignores its parameter; the interop variant below is a separate window.
        /// </summary>
        public void OpenPositionAlerts
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeWindow_PositionAlerts();
        }

        public void OpenPositionAlertInterop(Object obj)
        {
            UFT_Invoker.InvokeWindow_PositionAlertInterop();
        }

        /// <summary>
        /// Ignores its parameter and opens the circuit alert interop window.
        /// </summary>
        public void OpenCircuitAlertInterop
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeWindow_CircuitAlertInterop();

        }

        

        /// <summary>
        /// Ignores its parameter and opens the exclusion list window.
        /// </summary>
        public void OpenExclusionList
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeWindowExclusionList();

        }

        /// <summary>
        /// Ignores its parameter and opens the settings window.
        /// </summary>
        public void OpenSettings
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeWindow_Setting();
        }

        /// <summary>
        /// Checks that the Plugins folder exists under the application base directory, then that
        /// NorenReleaseCheck.exe exists inside it. If either is missing, it shows an information
        /// box and stops. Only when both exist is the executable started. Any exception thrown
        /// inside the try is logged instead of rethrown.
        /// </summary>
        public void acin
            (
                Object obj
            )
        {
            try
            {
                // The concatenations below rely on BaseDirectory ending with a path separator, so
                // "Plugins" is appended as a child folder.
                String filepath = AppDomain.CurrentDomain.BaseDirectory;


                if (!System.IO.Directory.Exists(filepath + "Plugins"))
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, "INFORMATION", "Plugins folder not found in base folder", MilaBex.NorenConstants.IconType.Information);
                    return;
                }

                filepath = AppDomain.CurrentDomain.BaseDirectory + @"Plugins\NorenReleaseCheck.exe";


                if (!System.IO.File.Exists(filepath))
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, "INFORMATION", "NorenReleaseCheck.exe plugin file not found in Plugins folder", MilaBex.NorenConstants.IconType.Information);
                    return;
                }
                SyreVex.ApiUtils.Safe_StartProcess(filepath);
            }
            catch (Exception ex)
            {

                UFT_Helper.LogException(ex);

            }
        }
        #endregion


        #region MarketWatch

        /// <summary>
        /// Removes a market watch group and closes its docked panel. A List&lt;string&gt; parameter
        /// removes its first entry at once. A plain string asks the user first and continues only
        /// on the Yes result. If no panel is registered under the upper-cased name, nothing is
        /// removed at all, not even the store group.
        /// </summary>
        private void RemoveScrip
            (
                Object obj
            )
        {
            // A null parameter, or one that is neither a list nor a string, ends in a null name
            // and returns before any prompt.
            if (obj == null) return;
            string scrip_to_remove = null;
            bool b_remove_direct = false;

            if (obj is List<System.String> alMwScrips)
            {
                // Only the first list entry is removed; any further entries are ignored. The list
                // path skips the confirmation prompt.
                scrip_to_remove = alMwScrips[0];
                b_remove_direct = true;
            }
            else
            {
                scrip_to_remove = obj as String;
            }
            if (System.String.IsNullOrWhiteSpace(scrip_to_remove)) return;

            if (!b_remove_direct)
            {
                // The message box result is compared with 1, the value this code treats as Yes;
                // any other result cancels the removal.
                if (UFT_Helper.ShowMessageBox(App.MainWindow, "REMOVE SCRIP", "Are You Sure you want to remove " + scrip_to_remove + " ?",
                                MilaBex.NorenConstants.MsgBoxButtons.YesNo,
                                MilaBex.NorenConstants.IconType.Warning) != 1)
                {
                    return;
                }
            }

            SyreVex.UFT_DockWindow wToClose = null;
            // DockWindows keys are looked up upper-cased: for example, "Nifty list" looks up
            // "NIFTY LIST".
            String ts = (scrip_to_remove?? string.Empty).ToUpper();
            if (!NorenStores.uftWorkSpace.DockWindows.TryGetValue(ts, out var value))
                return;

            wToClose = value;
            // The store group is dropped under the name exactly as given, not the upper-cased key.
            // This happens only after the panel lookup succeeds.
            UFT_Stores.MarketWatchStore.DropGroup(scrip_to_remove);

            // The panel is removed from the dock controller, the document list, and DockWindows together,
            // so that none of the three keeps a stale reference.
            if (wToClose != null)
            {
                ((DockLayoutManager)NorenStores.NorenWindows.mainWindow.pvs).DockController.RemovePanel(wToClose);
                NorenStores.mainWindowViewModel.DocumentList.Remove(wToClose);
                NorenStores.uftWorkSpace.DockWindows.Remove(ts);
            }
        }

        /// <summary>
        /// Chooses the item to show: a MarketWatchItem directly, or an OrderBookItem's mwItem,
        /// where nothing opens if it is null. Any other parameter uses the current market watch
        /// selection, which may be null.
        /// </summary>
        public void OpenScripProperties
            (
                Object obj
            )
        {
            if (obj is MarketWatchItem wlItem)
            {
                UFT_Invoker.InvokeWindow_ScripProperties(wlItem);
            }
            else if (obj is OrderBookItem orItem)
            {
                if (orItem.mwItem != null)
                    UFT_Invoker.InvokeWindow_ScripProperties(orItem.mwItem);
            }
            else
            {
                UFT_Invoker.InvokeWindow_ScripProperties(UFT_Helper.GetSelMwItem(false));
            }
        }
        
        








        /// <summary>
        /// Resolves a market watch item from the parameter or the current selection, and returns on
        /// null or on a blank row. With the abaj setting off, it needs the MARKET WATCH - CHARTS
        /// role and opens the historical plugin. With abaj on, it needs the wc role and opens a web
        /// chart when abal is on, or a native chart otherwise.
        /// </summary>
        public void OpenWatchChart
            (
                Object obj
            )
        {
            MarketWatchItem wlItem = null;

            if (obj is MarketWatchItem mwItem)
            {
                wlItem = mwItem;
            }
            else
            {
                wlItem = UFT_Helper.GetSelMwItem(false);
            }

            if (wlItem == null)
                return;

            if (wlItem.IsBlankRow)
                return;


            // The two branches check different roles, so a user can hold one role and still be
            // refused on the other path.
            if (!NorenStores.settingsStore.GetValue(UFTConstants.abaj, false))
            {
                if (!UFT_Helper.IsRoleEnabled("MARKET WATCH - CHARTS"))
                    return;

                // The plugin key is Exchange|Token|Trading_Symbol; for example, exchange E, token
                // 22 and symbol S give "E|22|S".
                String symbol = wlItem.Exchange + "|" + wlItem.Token + "|" + wlItem.Trading_Symbol;


                UFT_Invoker.InvokePlugin("WindowkiteHistorical", symbol);
                return;
            }


            if (!UFT_Helper.IsRoleEnabled(UFTConstants.wc))
                return;

            if (NorenStores.settingsStore.GetValue(UFTConstants.abal, false))
            {
                WebChartStore.Launch_webChart_URL(wlItem);
            }
            else
            {
                UFT_Invoker.InvokeChart(wlItem);
            }
        }

        /// <summary>
        /// Resolves the item the same way as OpenWatchChart but checks no role or setting, and
        /// always opens the trades plugin with the Exchange|Token|Trading_Symbol key.
        /// </summary>
        public void OpenScripTrades
            (
                Object obj
            )
        {
            MarketWatchItem wlItem = null;
            if (obj is MarketWatchItem mwItem)
            {
                wlItem = mwItem;
            }
            else
            {
                wlItem = UFT_Helper.GetSelMwItem(false);
            }

            if (wlItem == null)
                return;

            if (wlItem.IsBlankRow)
                return;

            String symbol = wlItem.Exchange + "|" + wlItem.Token + "|" + wlItem.Trading_Symbol;
            UFT_Invoker.InvokePlugin("WindowkiteTrades", symbol);
            return;

        }

        /// <summary>
        /// Ignores its parameter and starts the OptionChain plugin with a new, empty
        /// PluginParameters.
        /// </summary>
        public void OpenOptionChainPlugin
            (
                Object obj
            )
        {
            PluginParameters po_param = new PluginParameters();

            UFT_Invoker.InvokePlugin("OptionChain", po_param);
        }

        /// <summary>
        /// Ignores its parameter and starts the MarketWatch plugin with a new, empty
        /// PluginParameters.
        /// </summary>
        public void OpenMarketWatchPlugin
            (
                Object obj
            )
        {
            PluginParameters po_param = new PluginParameters();


            UFT_Invoker.InvokePlugin("MarketWatch", po_param);
        }

        //------------------------------ END MARKET WATCH
        /// <summary>
        /// Open Buy Window
        /// </summary>
        /// <param name="obj"></param>
        public void OpenBuyOrder
            (
                Object obj
            )
        {
            // Each source type has its own InvokeOrderPage1 overload, called with true as the buy
            // flag. Positions are split by product: wIPosiProduct0 goes to the CO page,
            // wIPosiProduct1 to the BO page, and any other product to the standard page. An order
            // entry view model reopens its current scrip unless it is in modify or Blu mode.
            if (obj is MarketWatchItem mwItem)
            {
                UFT_Invoker.InvokeOrderPage1(mwItem, true, false, 0, null);
            }
            else if (obj is OrderBookItem obItem)
            {
                UFT_Invoker.InvokeOrderPage1(obItem, true, false, false);
            }
            else if (obj is FillBookItem fbItem)
            {
                UFT_Invoker.InvokeOrderPage1(fbItem, true, null);
            }
            else if (obj is LineBookItem lbItem)
            {
                UFT_Invoker.InvokeOrderPage1(lbItem, true, false);
            }
            else if (obj is OpChainItem opItem)
            {
                UFT_Invoker.InvokeOrderPage1_OptChain(opItem, true, true);
            }
            else if (obj is HoldingsItem holItem)
            {
                UFT_Invoker.InvokeOrderPage1(holItem, true, null);
            }
            else if (obj is PositionsItem pItem)
            {
                if (pItem.Product == UFTConstants.wIPosiProduct0)
                    UFT_Invoker.InvokeCOOrderPage(pItem, true, 0, 0);
                else if (pItem.Product == UFTConstants.wIPosiProduct1)
                    UFT_Invoker.InvokeBOOrderPage(pItem, true, 0, 0, 0);
                else
                    UFT_Invoker.InvokeOrderPage1(pItem, true, null);
            }
            else if (obj is OrderEntryWindowViewModel oew)
            {
                if (!oew.IsModifyMode && !oew.IsBluMode)
                    UFT_Invoker.InvokeOrderPage1(oew.CurrentScrip, true, false, 0, null);
            }
            else
            {
                // Any parameter whose text is not wR7 opens the page with a null scrip; wR7 takes
                // the selected market watch item.
                MarketWatchItem wlItem = obj?.ToString() == UFTConstants.wR7 ? UFT_Helper.GetSelMwItem(true) : null;
                UFT_Invoker.InvokeOrderPage1(wlItem, true, false, 0, null);
            }
        }

        /// <summary>
        /// Open Sell Window
        /// </summary>
        /// <param name="obj"></param>
        public void OpenSellOrder
            (
                Object obj
            )
        {
            // Mirrors OpenBuyOrder branch for branch, with false as the buy flag on every call.
            // When a source type is added to one, it must be added to the other as well.
            if (obj is MarketWatchItem mwItem)
            {
                UFT_Invoker.InvokeOrderPage1(mwItem, false, false, 0, null);
            }
            else if (obj is OrderBookItem obItem)
            {
                UFT_Invoker.InvokeOrderPage1(obItem, false, false, false);
            }
            else if (obj is FillBookItem fbItem)
            {
                UFT_Invoker.InvokeOrderPage1(fbItem, false, null);
            }
            else if (obj is LineBookItem lbItem)
            {
                UFT_Invoker.InvokeOrderPage1(lbItem, false, false);
            }
            else if (obj is OpChainItem opItem)
            {
                UFT_Invoker.InvokeOrderPage1_OptChain(opItem, false, true);
            }
            else if (obj is HoldingsItem holItem)
            {
                UFT_Invoker.InvokeOrderPage1(holItem, false, null);
            }
            else if (obj is PositionsItem pItem)
            {
                if (pItem.Product == UFTConstants.wIPosiProduct0)
                    UFT_Invoker.InvokeCOOrderPage(pItem, false, 0, 0);
                else if (pItem.Product == UFTConstants.wIPosiProduct1)
                    UFT_Invoker.InvokeBOOrderPage(pItem, false, 0, 0, 0);
                else
                    UFT_Invoker.InvokeOrderPage1(pItem, false, null);
            }
            else if (obj is OrderEntryWindowViewModel oew)
            {
                if (!oew.IsModifyMode && !oew.IsBluMode)
                    UFT_Invoker.InvokeOrderPage1(oew.CurrentScrip, false, false, 0, null);
            }
            else
            {
                MarketWatchItem wlItem = obj?.ToString() == UFTConstants.wR7 ? UFT_Helper.GetSelMwItem(true) : null;
                UFT_Invoker.InvokeOrderPage1(wlItem, false, false, 0, null);
            }
        }

        /// <summary>
        /// Unlike most order handlers here, the fallback always takes the selected market watch
        /// item, with no wR7 check. Both calls pass the same true flag that OpenBuyOrder uses.
        /// </summary>
        public void OpenQuickOrder
            (
                Object obj
            )
        {
            if (obj is MarketWatchItem)
            {
                UFT_Invoker.InvokeQuickOrderPage((MarketWatchItem)obj, true, false, 0, null);
            }
            else
            {
                MarketWatchItem wlItem = UFT_Helper.GetSelMwItem(false);
                UFT_Invoker.InvokeQuickOrderPage(wlItem, true, false, 0, null);
            }
        }

        /// <summary>
        /// Takes the same input shapes as OpenWindowByKeyword(Object). When the array has three or more elements,
        /// the element at index 2 must pass the acmb check before anything opens.
        /// </summary>
        public void OpenRoleWindowByKeyword
            (
                Object obj
            )
        {
            // A null parameter, an empty array, or an empty or non-string keyword returns without
            // opening anything.
            if (obj == null) return;
            string winKeyWord = string.Empty;

            object[] mainParams = obj as object[];

            if (mainParams != null)
            {
                if (mainParams is { Length: 0 })
                    return;
                winKeyWord = mainParams[0] as String;

            }
            else
            {
                winKeyWord = obj as String;
            }

            if (System.String.IsNullOrEmpty(winKeyWord)) return;

            // The role name is read with ToString from index 2 and checked with
            // UFT_Helper.IsRoleEnabled; a disabled role stops the command before any window opens.
            if (mainParams is { Length: > 2 } && !UFT_Helper.IsRoleEnabled(mainParams[2].ToString()))
            {
                return;
            }

            // For two or more elements, the keyword is dropped and the rest goes on, including the
            // role name: { "K", p, "ROLE" } checks ROLE, then calls ShowWindowByKeyword("K", [p,
            // "ROLE"]). A one-element array is passed whole, keyword included, and a plain string
            // passes null.
            if (mainParams is { Length: > 1 })
                mainParams = mainParams.Skip(1).ToArray();

            this.ShowWindowByKeyword(winKeyWord, mainParams);

        }

        /// <summary>
        /// Follows the same create-and-register path as acig but without the EnterpriseLicenseSKU
        /// check, so any window type is created when obj is null. A keyword that is already
        /// registered keeps its old object.
        /// </summary>
        public static T acih<T>(Object obj, System.String output_win_key, System.Type window_type)
        {
            T finalresult = (T)obj;

            if (finalresult == null)
            {


                finalresult = System.Linq.Expressions.Expression.Lambda<Func<T>>(System.Linq.Expressions.Expression.New(window_type)).Compile()();

                if (!NorenStores.NorenWindows.windowObjects.ContainsKey(output_win_key))
                    NorenStores.NorenWindows.windowObjects.Add(output_win_key,finalresult);

            }

            return finalresult;

        }
        #endregion


        #region HoldingsCommands

        /// <summary>
        /// Same routing as OpenBuyOrder for market watch, order book and line book rows, but with
        /// true as the extra flag where OpenBuyOrder passes false. Fill book, option chain,
        /// holdings and position rows have no case here and fall to the last branch.
        /// </summary>
        public void OpenBuyOrderFromKey
            (
                Object obj
            )
        {
            if (obj is MarketWatchItem wlItem)
                UFT_Invoker.InvokeOrderPage1(wlItem, true, true, 0, null);
            else if (obj is OrderBookItem obItem)
                UFT_Invoker.InvokeOrderPage1(obItem, true, true, false);
            else if (obj is LineBookItem lbItem)
                UFT_Invoker.InvokeOrderPage1(lbItem, true, true);
            else if (obj is OrderEntryWindowViewModel oew)
            {
                // Only modify mode blocks here. Blu mode does not, unlike OpenBuyOrder and OpenSellOrder.
                if (!oew.IsModifyMode)
                    UFT_Invoker.InvokeOrderPage1(oew.CurrentScrip, true, true, 0, null);
            }
            else
            {
                MarketWatchItem selectedItem = obj?.ToString() == UFTConstants.wR7 ? UFT_Helper.GetSelMwItem(true) : null;
                UFT_Invoker.InvokeOrderPage1(selectedItem, true, true, 0, null);
            }
        }

        /// <summary>
        /// Opens the BL page as buy for market watch, order book and line book rows. An order entry
        /// view model reopens its scrip unless it is in modify mode.
        /// </summary>
        public void OpenBuyBLOrder
            (
                Object obj
            )
        {
            if (obj is MarketWatchItem wlItem)
                UFT_Invoker.InvokeBLOrderPage(wlItem, true, 0, null);
            else if (obj is OrderBookItem obItem)
                UFT_Invoker.InvokeBLOrderPage(obItem, true);
            else if (obj is LineBookItem lbItem)
                UFT_Invoker.InvokeBLOrderPage(lbItem, true);
            else if (obj is OrderEntryWindowViewModel oew)
            {
                if (!oew.IsModifyMode)
                    UFT_Invoker.InvokeBLOrderPage(oew.CurrentScrip, true, 0, null);
            }
            else
            {
                MarketWatchItem selectedItem = obj?.ToString() == UFTConstants.wR7 ? UFT_Helper.GetSelMwItem(true) : null;
                UFT_Invoker.InvokeBLOrderPage(selectedItem, true, 0, null);
            }
        }

        /// <summary>
        /// There is no LineBookItem case here, so a line book row reaches the last branch and opens
        /// the page with a null scrip unless its text equals wR7.
        /// </summary>
        public void OpenSellBLOrder
            (
                Object obj
            )
        {
            if (obj is MarketWatchItem wlItem)
                UFT_Invoker.InvokeBLOrderPage(wlItem, false, 0, null);
            else if (obj is OrderBookItem obItem)
                UFT_Invoker.InvokeBLOrderPage(obItem, false);
            else if (obj is OrderEntryWindowViewModel oew)
            {
                if (!oew.IsModifyMode)
                    UFT_Invoker.InvokeBLOrderPage(oew.CurrentScrip, false, 0, null);
            }
            else
            {
                MarketWatchItem selectedItem = obj?.ToString() == UFTConstants.wR7 ? UFT_Helper.GetSelMwItem(true) : null;
                UFT_Invoker.InvokeBLOrderPage(selectedItem, false, 0, null);
            }
        }


        #endregion


        #region PositionsCommands

        /// <summary>
        /// Creates the OFS order entry window once and keeps it in NorenWindows.ofsOrderEntry. It
        /// then resets the view model form to Normal before any check, so the reset happens even
        /// when a check below stops the command. A market watch item, given or selected, must be on
        /// exchange wX4 and have bIsPlaceAllowed set; otherwise an information box is shown and
        /// nothing opens.
        /// </summary>
        public void OpenOFSOrder
            (
                Object obj
            )
        {
            Object[] extra_win_params = null;
            if (NorenStores.NorenWindows.ofsOrderEntry == null)
            {
                NorenStores.NorenWindows.ofsOrderEntry = new OFSOrderEntry();
            }


            NorenStores.ofsOrdEntryViewModel.PopulateForm(UFTConstants.EnumPopDataForm.Normal);

            if (obj is MarketWatchItem wlItem)
            {
                if (wlItem != null)
                {
                    if (wlItem.Exchange != UFTConstants.wX4)
                    {
                        UFT_Helper.ShowMessageBox(App.MainWindow, "INFORMATION", "Exchange " + wlItem?.Exchange, MilaBex.NorenConstants.IconType.Information);
                        return;
                    }
                    if (!wlItem.bIsPlaceAllowed)
                    {
                        UFT_Helper.ShowMessageBox(App.MainWindow, "INFORMATION", "Place Order On MW/OrderBox/Option Chain", MilaBex.NorenConstants.IconType.Information);
                        return;
                    }
                }
                // Only an item passed in as the parameter goes to the window; a selected item is
                // validated but the window opens with null extra parameters.
                extra_win_params = [wlItem];
            }
            else
            {
                // A null selection passes through without checks, and the window opens with no
                // item.
                wlItem = UFT_Helper.GetSelMwItem(false);
                if (wlItem != null)
                {
                    if (wlItem.Exchange != UFTConstants.wX4)
                    {
                        UFT_Helper.ShowMessageBox(App.MainWindow, "INFORMATION", "Exchange " + wlItem?.Exchange, MilaBex.NorenConstants.IconType.Information);
                        return;
                    }
                    if (!wlItem.bIsPlaceAllowed)
                    {
                        UFT_Helper.ShowMessageBox(App.MainWindow, "INFORMATION", "Place Order On MW/OrderBox/Option Chain", MilaBex.NorenConstants.IconType.Information);
                        return;
                    }
                }
            }


            UFT_Invoker.InvokeWindow(NorenStores.NorenWindows.ofsOrderEntry, false, extra_win_params);


        }

        /// <summary>
        /// Sell counterpart of OpenBuyOrderFromKey: the same sources, with false as the buy flag
        /// and true as the third argument.
        /// </summary>
        public void OpenSellOrderFromKey
            (
                Object obj
            )
        {
            if (obj is MarketWatchItem wlItem)
                UFT_Invoker.InvokeOrderPage1(wlItem, false, true, 0, null);
            else if (obj is OrderBookItem obItem)
                UFT_Invoker.InvokeOrderPage1(obItem, false, true, false);
            else if (obj is LineBookItem lbItem)
                UFT_Invoker.InvokeOrderPage1(lbItem, false, true);
            else if (obj is OrderEntryWindowViewModel oew)
            {
                if (!oew.IsModifyMode)
                    UFT_Invoker.InvokeOrderPage1(oew.CurrentScrip, false, true, 0, null);
            }
            else
            {
                MarketWatchItem selectedItem = obj?.ToString() == UFTConstants.wR7 ? UFT_Helper.GetSelMwItem(true) : null;
                UFT_Invoker.InvokeOrderPage1(selectedItem, false, true, 0, null);
            }
        }

        /// <summary>
        /// An order book row uses the two-argument overload. The other sources pass 0 and 0 as the
        /// two trailing values, and a view model in modify mode opens nothing.
        /// </summary>
        public void OpenBuyCOOrder
            (
                Object obj
            )
        {
            if (obj is MarketWatchItem wlItem)
                UFT_Invoker.InvokeCOOrderPage(wlItem, true, 0, 0);
            else if (obj is OrderBookItem obItem)
                UFT_Invoker.InvokeCOOrderPage(obItem, true);
            else if (obj is OrderEntryWindowViewModel oew)
            {
                if (!oew.IsModifyMode)
                    UFT_Invoker.InvokeCOOrderPage(oew.CurrentScrip, true, 0, 0);
            }
            else
            {
                MarketWatchItem selectedItem = obj?.ToString() == UFTConstants.wR7 ? UFT_Helper.GetSelMwItem(true) : null;
                UFT_Invoker.InvokeCOOrderPage(selectedItem, true, 0, 0);
            }
        }

        /// <summary>
        /// Mirror of OpenBuyCOOrder with false as the buy flag.
        /// </summary>
        public void OpenSellCOOrder
            (
                Object obj
            )
        {
            if (obj is MarketWatchItem wlItem)
                UFT_Invoker.InvokeCOOrderPage(wlItem, false, 0, 0);
            else if (obj is OrderBookItem obItem)
                UFT_Invoker.InvokeCOOrderPage(obItem, false);
            else if (obj is OrderEntryWindowViewModel oew)
            {
                if (!oew.IsModifyMode)
                    UFT_Invoker.InvokeCOOrderPage(oew.CurrentScrip, false, 0, 0);
            }
            else
            {
                MarketWatchItem selectedItem = obj?.ToString() == UFTConstants.wR7 ? UFT_Helper.GetSelMwItem(true) : null;
                UFT_Invoker.InvokeCOOrderPage(selectedItem, false, 0, 0);
            }
        }

        /// <summary>
        /// An order book row uses the two-argument overload. The other sources pass three zeros as
        /// the trailing values.
        /// </summary>
        public void OpenBuyBOOrder
            (
                Object obj
            )
        {
            if (obj is MarketWatchItem wlItem)
                UFT_Invoker.InvokeBOOrderPage(wlItem, true, 0, 0, 0);
            else if (obj is OrderBookItem obItem)
                UFT_Invoker.InvokeBOOrderPage(obItem, true);
            else if (obj is OrderEntryWindowViewModel oew)
            {
                if (!oew.IsModifyMode)
                    UFT_Invoker.InvokeBOOrderPage(oew.CurrentScrip, true, 0, 0, 0);
            }
            else
            {
                MarketWatchItem selectedItem = obj?.ToString() == UFTConstants.wR7 ? UFT_Helper.GetSelMwItem(true) : null;
                UFT_Invoker.InvokeBOOrderPage(selectedItem, true, 0, 0, 0);
            }
        }

        /// <summary>
        /// Mirror of OpenBuyBOOrder with false as the buy flag.
        /// </summary>
        public void OpenSellBOOrder
            (
                Object obj
            )
        {
            if (obj is MarketWatchItem wlItem)
                UFT_Invoker.InvokeBOOrderPage(wlItem, false, 0, 0, 0);
            else if (obj is OrderBookItem obItem)
                UFT_Invoker.InvokeBOOrderPage(obItem, false);
            else if (obj is OrderEntryWindowViewModel oew)
            {
                if (!oew.IsModifyMode)
                    UFT_Invoker.InvokeBOOrderPage(oew.CurrentScrip, false, 0, 0, 0);
            }
            else
            {
                MarketWatchItem selectedItem = obj?.ToString() == UFTConstants.wR7 ? UFT_Helper.GetSelMwItem(true) : null;
                UFT_Invoker.InvokeBOOrderPage(selectedItem, false, 0, 0, 0);
            }
        }

        /// <summary>
        /// All four paths share the two-argument InvokeConditionalOrderPage shape; only the item
        /// source changes.
        /// </summary>
        public void OpenBuyConditionalOrder
            (
                Object obj
            )
        {
            if (obj is MarketWatchItem wlItem)
                UFT_Invoker.InvokeConditionalOrderPage(wlItem, true);
            else if (obj is OrderBookItem obItem)
                UFT_Invoker.InvokeConditionalOrderPage(obItem, true);
            else if (obj is OrderEntryWindowViewModel oew)
            {
                if (!oew.IsModifyMode)
                    UFT_Invoker.InvokeConditionalOrderPage(oew.CurrentScrip, true);
            }
            else
            {
                MarketWatchItem selectedItem = obj?.ToString() == UFTConstants.wR7 ? UFT_Helper.GetSelMwItem(true) : null;
                UFT_Invoker.InvokeConditionalOrderPage(selectedItem, true);
            }
        }

        /// <summary>
        /// Mirror of OpenBuyConditionalOrder with false as the buy flag.
        /// </summary>
        public void OpenSellConditionalOrder
            (
                Object obj
            )
        {
            if (obj is MarketWatchItem wlItem)
                UFT_Invoker.InvokeConditionalOrderPage(wlItem, false);
            else if (obj is OrderBookItem obItem)
                UFT_Invoker.InvokeConditionalOrderPage(obItem, false);
            else if (obj is OrderEntryWindowViewModel oew)
            {
                if (!oew.IsModifyMode)
                    UFT_Invoker.InvokeConditionalOrderPage(oew.CurrentScrip, false);
            }
            else
            {
                MarketWatchItem selectedItem = obj?.ToString() == UFTConstants.wR7 ? UFT_Helper.GetSelMwItem(true) : null;
                UFT_Invoker.InvokeConditionalOrderPage(selectedItem, false);
            }
        }
        #endregion

        #region RenewReport
        /// <summary>
        /// Passes the parameter through unchanged. The trailing true is the same value the other
        /// basket entry handlers pass.
        /// </summary>
        public void OpenBasketEntry
            (
                Object obj
            )
        {
            // The first flag selects between the two renew report views, false here and true in
            // OpenAmoBasketEntry.
            UFT_Invoker.InvokeWindow_Basket_Entry(false, obj, true);
        }

        public void OpenAmoBasketEntry
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeWindow_Basket_Entry(true, obj, true);
        }
        #endregion
        #region TickData
        /// <summary>
        /// Bound to the TICK DATA label; it passes the parameter unchanged to the CO basket entry
        /// window.
        /// </summary>
        public void OpenCOBasketEntry
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeWindow_COBasket_Entry(obj, true);
        }
        #endregion
        #region Os
        /// <summary>
        /// Bound to the OS label; it passes the parameter unchanged to the BO basket entry window.
        /// </summary>
        public void OpenBOBasketEntry
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeWindow_BOBasket_Entry(obj, true);
        }
        #endregion

        #region
        /// <summary>
        /// Ignores its parameter and opens the AMO and basket transactions window.
        /// </summary>
        public void OpenAmoAndBasketTransactions
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeWindow_AmoAndBasketTransactions();
        }

        /// <summary>
        /// Passes the parameter unchanged with true, like the basket entry handlers.
        /// </summary>
        public void OpenBlockBasket
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeWindow_BlockBasket(obj, true);
        }

        #endregion


        #region Charts
        /// <summary>
        /// Ignores its parameter; the invoker decides which chart is selected.
        /// </summary>
        public void OpenSelectedChart
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeSelectedChart();
        }

        public void OpenDockChart
            (
                Object obj
            )
        {
            // The number selects which chart layout to open. OpenWebChart uses a separate overload for the
            // fourth.
            UFT_Invoker.InvokeNumberedChart(1);
        }

        /// <summary>
        /// Opens chart layout 2 and ignores its parameter.
        /// </summary>
        public void OpenCandleChart
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeNumberedChart(2);
        }

        /// <summary>
        /// Opens chart layout 3 and ignores its parameter.
        /// </summary>
        public void OpenVwapChart
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeNumberedChart(3);
        }

        /// <summary>
        /// Ignores its parameter and calls the web chart invoker instead of a numbered chart.
        /// </summary>
        public void OpenWebChart
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeWebChart();
        }
        #endregion

        #region Support
        /// <summary>
        /// Ignores its parameter and opens the About window with false.
        /// </summary>
        public void OpenAbout
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeWindow_About(false);
        }

        /// <summary>
        /// Passes the parameter unchanged to the web links window.
        /// </summary>
        public void OpenWebLinks
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeWebLinksWin(obj);
        }

        /// <summary>
        /// Exits to the login screen and passes the parameter's text, or null when there is no
        /// parameter. Logout makes the same exit call without any text.
        /// </summary>
        public void GoToLogin
            (
                Object obj
            )
        {
            UFT_Exit.ExitApplication(NorenConstants.ExitType.GOTOLOGIN, obj?.ToString());

        }

        /// <summary>
        /// Ignores its parameter and opens diagnostics with false.
        /// </summary>
        private void OpenDiagnostics
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeWindow_Diagnostics(false);
        }
        #endregion


        #region DefChartsCommands

        /// <summary>
        /// This and the next eleven handlers ignore their parameter and pass one xc target and one
        /// xd section to InvokeChartWindow.
        /// </summary>
        private void OpenChartsWindowGeneral
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeChartWindow(UFTConstants.xc.ChartsWindow, UFTConstants.xd.GeneralParameters);
        }

        private void OpenChartsWindowInstruments
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeChartWindow(UFTConstants.xc.ChartsWindow, UFTConstants.xd.Instruments);
        }

        private void OpenChartsWindowIndicators
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeChartWindow(UFTConstants.xc.ChartsWindow, UFTConstants.xd.Indicators);
        }

        private void OpenChartsWindowTimeframes
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeChartWindow(UFTConstants.xc.ChartsWindow, UFTConstants.xd.Timeframes);
        }

        private void OpenChartsSidePanelGeneral
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeChartWindow(UFTConstants.xc.ChartsSidePanel, UFTConstants.xd.GeneralParameters);
        }

        private void OpenChartsSidePanelInstruments
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeChartWindow(UFTConstants.xc.ChartsSidePanel, UFTConstants.xd.Instruments);
        }

        private void OpenChartsSidePanelIndicators
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeChartWindow(UFTConstants.xc.ChartsSidePanel, UFTConstants.xd.Indicators);
        }

        private void OpenChartsSidePanelTimeframes
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeChartWindow(UFTConstants.xc.ChartsSidePanel, UFTConstants.xd.Timeframes);
        }

        private void OpenChartsSettingsGeneral
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeChartWindow(UFTConstants.xc.ChartsSettings, UFTConstants.xd.GeneralParameters);
        }

        private void OpenChartsSettingsInstruments
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeChartWindow(UFTConstants.xc.ChartsSettings, UFTConstants.xd.Instruments);
        }

        private void OpenChartsSettingsIndicators
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeChartWindow(UFTConstants.xc.ChartsSettings, UFTConstants.xd.Indicators);
        }

        private void OpenChartsSettingsTimeframes
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeChartWindow(UFTConstants.xc.ChartsSettings, UFTConstants.xd.Timeframes);
        }

        /// <summary>
        /// Ignores its parameter and calls InvokeSpotRates.
        /// </summary>
        private void OpenChartTools
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeSpotRates();
        }

        /// <summary>
        /// Ignores its parameter and calls CreateUnlockUFT.
        /// </summary>
        private void OpenChartManager
            (
                Object obj
            )
        {
            UFT_Invoker.CreateUnlockUFT();
        }

        /// <summary>
        /// Ignores its parameter and opens the chart templates window.
        /// </summary>
        private void OpenChartTemplates
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeChartTemplates();
        }
        #endregion


        #region ExitCommands
        /// <summary>
        /// Ignores its parameter and exits to the login screen with no text argument, unlike
        /// GoToLogin.
        /// </summary>
        public void Logout
            (
                Object obj
            )
        {
            UFT_Exit.ExitApplication(NorenConstants.ExitType.GOTOLOGIN);
        }

        #endregion


        #region Orders
        /// <summary>
        /// Only a MarketWatchItem is used directly; every other parameter goes through the wR7
        /// fallback. Both AMO handlers pass false and 0 as the last two arguments.
        /// </summary>
        public void OpenBuyAmoOrder
           (
               Object obj
           )
        {
            if (obj is MarketWatchItem wlItem)
                UFT_Invoker.InvokeAmoOrderPage(wlItem, true, false, 0);
            else
            {
                MarketWatchItem selectedItem = obj?.ToString() == UFTConstants.wR7 ? UFT_Helper.GetSelMwItem(true) : null;
                UFT_Invoker.InvokeAmoOrderPage(selectedItem, true, false, 0);
            }
        }
        /// <summary>
        /// Mirror of OpenBuyAmoOrder with false as the buy flag.
        /// </summary>
        public void OpenSellAmoOrder
           (
               Object obj
           )
        {
            if (obj is MarketWatchItem wlItem)
                UFT_Invoker.InvokeAmoOrderPage(wlItem, false, false, 0);
            else
            {
                MarketWatchItem selectedItem = obj?.ToString() == UFTConstants.wR7 ? UFT_Helper.GetSelMwItem(true) : null;
                UFT_Invoker.InvokeAmoOrderPage(selectedItem, false, false, 0);
            }
        }
        #endregion
        
        #region BasketOrderCommands
        /// <summary>
        /// A line book row uses the four-argument overload with an extra false. A view model in
        /// modify or Blu mode opens nothing, as in OpenSellOrder.
        /// </summary>
        public void OpenSellBluOrder
            (
                Object obj
            )
        {
            if (obj is MarketWatchItem mwItem)
            {
                UFT_Invoker.InvokeOrderPage1_BLU(mwItem, false, false);
            }
            else if (obj is LineBookItem lbItem)
            {
                UFT_Invoker.InvokeOrderPage1_BLU(lbItem, false, false, false);
            }
            else if (obj is OrderEntryWindowViewModel oew)
            {
                if (!oew.IsModifyMode && !oew.IsBluMode)
                    UFT_Invoker.InvokeOrderPage1_BLU(oew.CurrentScrip, false, false);
            }
            else
            {
                MarketWatchItem wlItem = obj?.ToString() == UFTConstants.wR7 ? UFT_Helper.GetSelMwItem(true) : null;
                UFT_Invoker.InvokeOrderPage1_BLU(wlItem, false, false);
            }
        }
        /// <summary>
        /// Mirror of OpenSellBluOrder with true as the buy flag.
        /// </summary>
        public void OpenBuyBluOrder
            (
                Object obj
            )
        {
            if (obj is MarketWatchItem pItem)
            {
                UFT_Invoker.InvokeOrderPage1_BLU(pItem, true, false);
            }
            else if (obj is LineBookItem lbItem)
            {
                UFT_Invoker.InvokeOrderPage1_BLU(lbItem, true, false, false);
            }
            else if (obj is OrderEntryWindowViewModel oew)
            {
                if (!oew.IsModifyMode && !oew.IsBluMode)
                    UFT_Invoker.InvokeOrderPage1_BLU(oew.CurrentScrip, true, false);
            }
            else
            {
                MarketWatchItem wlItem = obj?.ToString() == UFTConstants.wR7 ? UFT_Helper.GetSelMwItem(true) : null;
                UFT_Invoker.InvokeOrderPage1_BLU(wlItem, true, false);
            }
        }
        #endregion

        #region ScriptLogin
        /// <summary>
        /// For an OStype user with at least one account, it builds a launch string from the stored
        /// URL token, the first account and the value GenerateHMAC_SHA512String returns for that
        /// account and the token key, then starts it as a process. A missing token key or URL token
        /// logs an error and stops. Other privileges, or no accounts, fall through to the secure
        /// URL launcher with mode 1 and wT3.
        /// </summary>
        public void acks
            (
                Object obj
            )
        {

            if (NorenStores.userData.UserPrivilege == MilaBex.NorenConstants.UserPrev.OStype)
            {
                String scriptexe = string.Empty;


                // A null account list compares as false here, just like an empty one, so both fall
                // through to the launcher.
                if (NorenStores.entityStore.GetAccounts()?.Count > 0)
                {
                    String tokenkey = NorenStores.userData.ajef();

                    String narenurltoken = NorenStores.userData.ahjt();


                    if (String.IsNullOrEmpty(tokenkey) ||
                        String.IsNullOrEmpty(narenurltoken))
                    {
                        UFT_Helper.ShowLogMessage("BLU Settings", "Missing Token Key or BLU URL Token", MilaBex.NorenConstants.LogMsgType.Error);
                        return;
                    }

                    String uri = UFT_Helper.GenerateHMAC_SHA512String(NorenStores.entityStore.GetAccounts()[0], tokenkey);

                    // The order of parts is: URL token, wI6, first account, wI7, then the computed
                    // value.
                    scriptexe = narenurltoken + UFTConstants.wI6 + NorenStores.entityStore.GetAccounts()[0] + UFTConstants.wI7 + uri;

                    if (!String.IsNullOrEmpty(scriptexe))
                    {
                        SyreVex.ApiUtils.Safe_StartProcess(scriptexe);
                    }

                    // Returns here whether or not a process started, so the launcher below runs
                    // only when this branch is not taken.
                    return;
                }
            }


            UFT_Invoker.InvokeWindow_SecureUrlLauncher(null, null, null, 1, UFTConstants.wT3, false);
        }

        /// <summary>
        /// Same shape as acks, but four stored values must all be non-empty. The value for the
        /// first account comes from UFT_Helper.aitt, and the launch string interleaves the parts
        /// with wI9, wJ0, wE7, wE8 and wJ1. The fallback launcher uses mode 2 and wT4.
        /// </summary>
        public void ackt
           (
               Object obj
           )
        {

            if (NorenStores.userData.UserPrivilege == MilaBex.NorenConstants.UserPrev.OStype)
            {
                String scriptexe = string.Empty;


                if (NorenStores.entityStore.GetAccounts()?.Count > 0)
                {
                    String tokenkey = NorenStores.userData.ahjo();
                    String pennyurl = NorenStores.userData.ahjp();
                    String altcsecpat = NorenStores.userData.ahjr();

                    String password = UFT_Helper.aitt(NorenStores.entityStore.GetAccounts()[0]);

                    String narenurltoken = NorenStores.userData.ahjs();


                    if (String.IsNullOrEmpty(tokenkey) ||
                        String.IsNullOrEmpty(pennyurl) ||
                        String.IsNullOrEmpty(altcsecpat) ||
                        String.IsNullOrEmpty(narenurltoken))
                    {
                        UFT_Helper.ShowLogMessage("BLU Settings", "Missing Token Key or BLU URL Token", MilaBex.NorenConstants.LogMsgType.Error);
                        return;
                    }

                    // The order of parts is: URL token, aitt value, token key, pennyurl,
                    // altcsecpat, each separated by its constant, with wJ1 at the end.
                    scriptexe = narenurltoken + UFTConstants.wI9 + password + UFTConstants.wJ0 + tokenkey + UFTConstants.wE7 + pennyurl + UFTConstants.wE8 + altcsecpat + UFTConstants.wJ1;

                    if (String.IsNullOrEmpty(scriptexe))
                    {
                        return;
                    }
                    else
                    {
                        SyreVex.ApiUtils.Safe_StartProcess(scriptexe);
                        return;
                    }
                }
            }
            UFT_Invoker.InvokeWindow_SecureUrlLauncher(null, null, null, 2, UFTConstants.wT4, false);
        }

        #endregion

        #region Notification
        /// <summary>
        /// Flips acif, then pushes !acif to the market mode, the snap quote store and the aazb
        /// setting, so all three get the same value. Starting from false, the first call sets acif
        /// to true and sends false to all three.
        /// </summary>
        private void ToggleMarketMode(Object obj)
        {
            acif = !acif;
            BaseWinViewModel.SetMarketMode(!acif);
            NorenStores.snapQInstStore.SetIndFromUnd(!acif);
            NorenStores.settingsStore.SetValue(UFTConstants.aazb, !acif, true);
        }
        /// <summary>
        /// Starts false. If it is set anywhere other than ToggleMarketMode, the three values that
        /// method writes fall out of step with it.
        /// </summary>
        public bool acif = false;
        #endregion

        #region 
        /// <summary>
        /// Passes the parameter unchanged to the eDIS report generator.
        /// </summary>
        private void GenerateEDisReport
            (
                Object obj
            )
        {
            SyvaDex.UFT_Stores.eDisReportGen.GenerateEdisReport(obj);
        }

        /// <summary>
        /// Ignores its parameter and generates the file report.
        /// </summary>
        private void ShowEDisReport
            (
                Object obj
            )
        {
            SyvaDex.UFT_Stores.eDisReportGen.GenerateEdisFileReport();
        }
        #endregion

        #region Scan
        /// <summary>
        /// Opens the wG9 window only for the Admin, MISWTH and Manager privileges. Any other
        /// privilege gets an information box with wX3 and a null owner. The window is opened
        /// through the NorenStores.uft_GCommands instance, not this.
        /// </summary>
        private void OpenScanner
            (
                Object obj
            )
        {

            if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.Admin || NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.MISWTH || NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.Manager)
            {

                NorenStores.uft_GCommands.OpenWindow(UFTConstants.wG9, null);

            }
            else
            {
                UFT_Helper.ShowMessageBox(null, "INFORMATION", UFTConstants.wX3, NorenConstants.IconType.Information);
                return;
            }

        }
        #endregion
        #region DefChart
        /// <summary>
        /// The four DEFAULT CHART handlers ignore their parameter and call four different invokers,
        /// each with its own xd section.
        /// </summary>
        private void ShowChartGeneralPanel
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeChartSettings(UFTConstants.xd.GeneralParameters);
        }

        private void ShowChartIndicatorsPanel
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeChartSettingsPanel(UFTConstants.xd.Indicators);
        }

        private void ShowChartInstrumentsPanel
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeWindow_CustomColumn(UFTConstants.xd.Instruments);
        }

        private void ShowChartTimeframesPanel
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeWindow_CustomizeColors(UFTConstants.xd.Timeframes);
        }

        /// <summary>
        /// Tries three selections in order and acts on the first one found: the Blu book's selected
        /// item, then its selected line item, both passed to cmdModifyBlu_Executed, and last the
        /// line book, whose ModifyLine takes no argument. With nothing selected, it does nothing.
        /// </summary>
        private void ProcessSelectedItem
            (
            Object obj
            )
        {

            if (NorenStores.openBluBookViewModel.SelectedItem != null)
            {
                NorenStores.openBluBookViewModel.cmdModifyBlu_Executed(NorenStores.openBluBookViewModel.SelectedItem);
            }
            else if (NorenStores.openBluBookViewModel.SelectedLineItem != null)
            {
                NorenStores.openBluBookViewModel.cmdModifyBlu_Executed(NorenStores.openBluBookViewModel.SelectedLineItem);
            }
            else if (NorenStores.openLineBookViewModel.SelectedItem != null)
            {
                NorenStores.openLineBookViewModel.ModifyLine();
            }
        }

        /// <summary>
        /// Clears only the Blu book's SelectedItem; its SelectedLineItem and the line book
        /// selection stay as they are.
        /// </summary>
        private void ClearSelection
            (
            Object obj
            )
        {
            NorenStores.openBluBookViewModel.SelectedItem = null;
        }

        /// <summary>
        /// Loads basket lines only when the Blu book has a selected item; otherwise it does
        /// nothing.
        /// </summary>
        private void ProcessSelectedRow

            (
                Object obj
            )
        {
            if (NorenStores.openBluBookViewModel.SelectedItem != null)
            {
                NorenStores.openBluBookViewModel.cmdLoadLineForBakset_Executed();
            }
        }
        #endregion


        #region Watch List
        /// <summary>
        /// Each of the seven watch list handlers ignores its parameter and passes its own xe value.
        /// </summary>
        private void OpenWatchList1
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeWatchList(UFTConstants.xe.WatchListN1);
        }

        private void OpenWatchList2
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeWatchList(UFTConstants.xe.WatchListN2);
        }

        private void OpenWatchList3
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeWatchList(UFTConstants.xe.WatchListN3);
        }

        private void OpenWatchList4
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeWatchList(UFTConstants.xe.WatchListN4);
        }

        private void OpenWatchList5
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeWatchList(UFTConstants.xe.WatchListN5);
        }

        private void OpenWatchList6
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeWatchList(UFTConstants.xe.WatchListN6);
        }

        private void OpenWatchList7
            (
                Object obj
            )
        {
            UFT_Invoker.InvokeWatchList(UFTConstants.xe.WatchListN7);
        }


        #endregion

        #region Startup Command
        /// <summary>
        /// When IsClientConnected reports no client, it starts the pipe server and then resets
        /// subscriptions; with a client connected it does nothing. The connection check is called
        /// on the type, while the other two calls go through the NorenStores instance.
        /// </summary>
        private void RunStartup
            (
            Object obj
            )
        {
            if (!NorenLinkStore.IsClientConnected())
            {
                NorenStores.norenLinkStore.StartPipeServer();
                NorenStores.norenLinkStore.ResetSubscriptions();
            }

        }

        #endregion

        #region Loaders

        /// <summary>
        /// Only a MarketWatchItem reaches the favourite scrip store; null and other types are
        /// ignored silently.
        /// </summary>
        private void LoadScripDetails
            (
                Object obj
            )
        {
            if (obj == null)
            {
                return;
            }

            if (obj is MarketWatchItem mwItem)
            {
                NorenStores.favScripStore.OnFavScripClick(mwItem);
            }


        }



        /// <summary>
        /// Unlike OpenWatchChart, this needs a MarketWatchItem parameter, has no selection fallback
        /// and checks no role or abaj setting. It refuses blank rows silently, and rows with a null
        /// Trading_Symbol with a failure notice. It then uses abal to choose a web chart or a
        /// native chart.
        /// </summary>
        private void OpenScripChart
            (
                Object obj
            )
        {
            if (obj == null)
            {
                return;
            }

            if (obj is MarketWatchItem wlItem)
            {
                if (wlItem.IsBlankRow)
                    return;
                if (wlItem.Trading_Symbol == null)
                {
                    NotifyManager.NotifyFailedLog("Please load watchlist first", false);
                    return;
                }
                if (NorenStores.settingsStore.GetValue(UFTConstants.abal, false))
                {
                    WebChartStore.Launch_webChart_URL(wlItem);
                }
                else
                {
                    UFT_Invoker.InvokeChart(wlItem);
                }
            }
        }


        /// <summary>
        /// OStype users always get the wOptionChain window. Other users get wOptionChain1 when the
        /// wW9 role is enabled, and wOptionChain when it is not.
        /// </summary>
        private void OpenOptionChain
            (
                Object obj
            )
        {

            if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.OStype)
            {
                OpenWindow(UFTConstants.wOptionChain, null);
                return;
            }

            bool status = UFT_Helper.IsRoleEnabled(UFTConstants.wW9);

            if (status)
            {
                OpenWindow(UFTConstants.wOptionChain1, null);
                return;
            }
            else
            {
                OpenWindow(UFTConstants.wOptionChain, null);
            }
        }
        /// <summary>
        /// Ignores its parameter and opens wOptionChain1 as a web link with false, instead of
        /// through OpenWindow.
        /// </summary>
        public void OpenOptionChainWebLink
            (
                Object obj
            )
        {
            UFT_Invoker.OpenWebLnk(UFTConstants.wOptionChain1, false);
        }

        /// <summary>
        /// When the selected tab in the pvu layout group is not a MarketWatch, it scans the group's
        /// items. A MarketWatch whose caption matches MarketWatch._curInstance is activated, and
        /// nothing else opens. Other MarketWatch captions are collected. With no match, the first
        /// collected caption is activated, or the wOrderAlert window opens if none was collected.
        /// When a MarketWatch tab is already selected, wOrderAlert opens at once.
        /// </summary>
        private void OpenOrderAlert
            (
                Object obj
            )
        {

            List<System.String> windowsList = new List<String>();
            bool openAlert = true;
            //if active tab is not market watch
            if (((LayoutGroup)NorenStores.NorenWindows.mainWindow.pvu).SelectedItem is not MarketWatch)
            {
                foreach (BaseLayoutItem item in ((LayoutGroup)NorenStores.NorenWindows.mainWindow.pvu).Items)
                {
                    if (item is MarketWatch)
                    {
                        // Captions are compared as strings through ToString, and _curInstance is
                        // read for each MarketWatch item found before the match.
                        if (item.Caption.ToString() == MarketWatch._curInstance.Caption.ToString())
                        {
                            UFT_Invoker.ActivateWindow(item.Caption.ToString());
                            openAlert = false;
                            break;
                        }
                        else
                        {
                            windowsList.Add(item.Caption.ToString());
                        }
                    }
                }

                if (openAlert)
                {
                    //open any watchlist if alertscreen isn't open
                    if (windowsList.Count > 0)
                    {
                        // Only the first collected caption is activated, in the order the items
                        // appear in the group. The scan stops early only on a match, which skips
                        // this step.
                        UFT_Invoker.ActivateWindow(windowsList[0]);
                    }
                    else
                    {
                        OpenWindow(UFTConstants.wOrderAlert, null);
                    }
                }
            }
            //if active tab is market watch
            else
            {
                OpenWindow(UFTConstants.wOrderAlert, null);
            }
        }

        #endregion
    }
}
