/*
 * Shows a snapshot quote for a single NSE or BSE scrip. The constructor creates the view model,
 * sets it as the data context and configures the scrip search box so that a selection calls back
 * into the view model. Before the window opens, BeforeInvokeWindow turns whatever item it was
 * given into a MarketWatchItem, refuses other exchanges and passes the scrip to the view model.
 * OnShowWindow then queues panel loading and search toggling on the dispatcher, and closing lets
 * the view model clean up before the base window does.
 */
using DevExpress.Xpf.Core;
using MilaBex;
using NorenBluApi;
using SyreVex;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace SyvaDex
{
    public sealed partial class CombSnapQuoteWindow : WindowBase
    {
        /// <summary>
        /// The same instance becomes the DataContext, so the XAML bindings and this code-behind
        /// share its state.
        /// </summary>
        public CombSnapQuoteViewModel _vm;

        #region Constructor...
        public CombSnapQuoteWindow()
        {
            InitializeComponent();
            _vm = new CombSnapQuoteViewModel();
            // The view model receives the window before it is set as the DataContext.
            _vm.ItemInitialised(this);
            DataContext = _vm;
            scripNameSearch.SetLabel(NorenStores.dataLoadDay);
            scripNameSearch.SetSearchEnabled(true);
            // Each selection in the search box goes through FirehandleSelectionChanged to
            // _vm.ItemKeyUp.
            scripNameSearch.Callback(FirehandleSelectionChanged);            
            scripNameSearch.SetExchangeFilter(Exchanges.NSE);
            scripNameSearch.SetOkName(NorenStores.scripsDb);
        }
        #endregion

        #region Override routines...
        public static string RoleKey => WindowRoleKeyConstants.windowKey_SnapQuote;
        public override bool BeforeInvokeWindow(object[] args)
        {
            MarketWatchItem? dataInfo;

            object? dataItem;
            // With null or empty args the item comes from UFT_Helper.GetSelMwItem(false);
            // otherwise only args[0] is used and any further elements are ignored.
            if (args == null || args.Length == 0)
                dataItem = UFT_Helper.GetSelMwItem(false);
            else
                dataItem = args[0];

            dataInfo = null;
            // Each supported source type is mapped to a MarketWatchItem; an unrecognised type
            // leaves dataInfo null, so the window does not open.
            if (dataItem is MarketWatchItem mwDataItem)
            {
                dataInfo = mwDataItem;
            }
            else if (dataItem is OrderBookItem ordDataItem)
            {
                dataInfo = ordDataItem.mwItem;
            }
            else if (dataItem is PositionsItem posDataItem)
            {
                // For interop segments that have a default entry, the peer scrip is found on the
                // broker-specific exchange by unique key; other interop positions use their own
                // mwItem, and non-interop positions are looked up by segment and trading symbol.
                if (NorenStores.userData.InteropExchs.Contains(posDataItem.ExchSeg))
                {
                    if (NorenStores.userData.DefaultExchSegs != null && NorenStores.userData.DefaultExchSegs.ContainsKey(posDataItem.ExchSeg))
                    {
                        string brokerSpecificCode = NorenStores.userData.GetInteropExchange(posDataItem.ExchSeg);
                        dataInfo = ScripsStore.GetPeerOnExch(posDataItem.UniqueKey, brokerSpecificCode);
                    }
                    else
                        dataInfo = posDataItem.mwItem;
                }
                else
                {
                    dataInfo = ScripsStore.GetByTradingSymbol(posDataItem.ExchSeg, posDataItem.TradingSymbol);
                }
            }
            else if (dataItem is BluBookItem blubookItem)
            {
                dataInfo = blubookItem.ScripInfo;
            }
            else if (dataItem is LineBookItem linebookItem)
            {
                dataInfo = linebookItem.ScripInfo;
            }
            else if (dataItem is BluSubLineItem linebookSubItem)
            {
                dataInfo = ScripsStore.GetByTradingSymbol(linebookSubItem.ExchSeg, linebookSubItem.TradSym);
            }
            else if (dataItem is FillBookItem fbookItem)
            {
                dataInfo = ScripsStore.GetByTradingSymbol(fbookItem.Exchange, fbookItem.TradingSymbol);
            }
            else if (dataItem is HoldingsItem holdItem)
            {
                // The NSE entry takes precedence over BSE; if both are null, dataInfo stays null.
                if (holdItem.NSEmwItem != null)
                {
                    dataInfo = ScripsStore.GetByTradingSymbol(holdItem.NSEmwItem.Exchange, holdItem.NSEmwItem.Trading_Symbol);
                }
                else if (holdItem.BSEmwItem != null)
                {
                    dataInfo = ScripsStore.GetByTradingSymbol(holdItem.BSEmwItem.Exchange, holdItem.BSEmwItem.Trading_Symbol);
                }
            }
            else if (dataItem is OpChainItem opchItem)
            {
                // Both the strike and the underlying LTP are read from callScrip. A strike of 100
                // with an LTP of 105 picks the call, while an LTP of 95 picks the put.
                dataInfo = opchItem.callScrip.ScripInfo.StrikePrice <= opchItem.callScrip.UndScrip.LTP ? opchItem.callScrip : opchItem.putScrip;
            }
            else if (dataItem is ConstituentItem constItem2)
            {
                dataInfo = ScripsStore.GetByTradingSymbol(constItem2.Exchange, constItem2.TrdSym);
            }

            // A missing or blank row is rejected without showing any message.
            if (dataInfo == null || dataInfo.IsBlankRow) return false;

            // Only NSE and BSE scrips are accepted; any other exchange shows an information box
            // and the window is refused.
            if (dataInfo.Exchange != Exchanges.NSE &&
                dataInfo.Exchange != Exchanges.BSE)
            {
                UFT_Helper.ShowMessageBox(null, "CAPTION_SNAPQUOTE",
                    "STR_ERRWINCALLSPLEXCHNSEBSE", NorenConstants.IconType.Information);
                return false;
            }

            if (!_vm.SetScrip(dataInfo))
            {
                UFT_Helper.ShowMessageBox(null, "CAPTION_SNAPQUOTE",
                    "STR_ERRSCRIPNOBSE", NorenConstants.IconType.Information);
                return false;
            }

            return base.BeforeInvokeWindow(args);
        }

        public override void OnShowWindow(object[] args)
        {
            base.OnShowWindow(args);

            // The search area is made visible on every show.
            _vm.showSearch = Visibility.Visible;
            // The saved field selection is applied once (the panels are not loaded yet). The
            // load is queued on the dispatcher so it runs after the window is shown.
            if (!_vm._isPanelLoaded)
            {
                Dispatcher.BeginInvoke(() =>
                {
                    _vm.LoadFememberPanels(false);
                });
            }
            // Queued at Loaded priority, so the saved bShowScripsearch state is applied after the
            // window has loaded.
            Application.Current.Dispatcher.InvokeAsync(() =>
            {
                _vm.ToggleSearch(_vm.bShowScripsearch);
            }, DispatcherPriority.Loaded);
        }
        #endregion

        #region Event Handlers...
        private void SnapQuoteWindow_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Any press other than a right-button press starts a drag. DragMove throws when the
            // left button is not down, for example on a middle click, and that exception is
            // swallowed.
            if (e.RightButton != MouseButtonState.Pressed)
            {
                try
                {
                    DragMove();
                }
                catch (Exception) { }
            }
        }

        private void FirehandleSelectionChanged()
        {
            _vm.ItemKeyUp();
        }
        #endregion
        

        #region other routines...
        public override void WindowClosing()
        {
            // The view model is told first so it can finish its own work before the base class
            // closes the window.
            _vm.OnWindowClosing();
            base.WindowClosing();
        }
        #endregion
    }
}
