using DevExpress.Xpf.Core;
using MilaBex;
using NorenBluApi;
using SyreVex;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using SyvaDex.CALVERIX_Stores;

namespace SyvaDex
{
    public sealed partial class CombSnapQuoteWindow : WindowBase
    {
        public CombSnapQuoteViewModel _vm;

        #region Constructor...
        public CombSnapQuoteWindow()
        {
            InitializeComponent();
            _vm = new CombSnapQuoteViewModel();
            _vm.AttachWindow(this);
            DataContext = _vm;
            scripNameSearch.Text = NorenStores.dataLoadDay;
            scripNameSearch.AutoSearchItemList = true;
            scripNameSearch.FireSelectionChanged += FirehandleSelectionChanged;            
            // The search box lists only NSE securities, without a live feed.
            scripNameSearch.AutoSearchItemExchange = NorenConstants.Exchanges.NSE;
            scripNameSearch.ActivateLiveFeed = false;
            scripNameSearch.AutoSearchItemDbName = "BSCMInfo";
        }
        #endregion

        #region Override routines...
        public static string RoleKey => NorenConstants.TableNames.windowKey_SnapQuote;
        public override bool BeforeInvokeWindow(object[] args)
        {
            MarketWatchItem? dataInfo;

            object? dataItem;
            // With no arguments, the security is taken from the currently selected grid row.
            if (args == null || args.Length == 0)
                dataItem = UFT_Helper.GetSelectedGridItem(false);
            else
                dataItem = args[0];

            dataInfo = null;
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
                // Exchange segments that pass IsValidBROEXCH are looked up by unique key and
                // broker-specific code, but only when a connection exists for that segment.
                // Without one, the row's own market-watch item is used.
                if (NorenStores.dataLoader.IsValidBROEXCH(posDataItem.ExchSeg))
                {
                    if (NorenStores.dataLoader.EXCHdbConn != null && NorenStores.dataLoader.EXCHdbConn.ContainsKey(posDataItem.ExchSeg))
                    {
                        string brokerSpecificCode = NorenStores.dataLoader.BrokerSpecificCode(posDataItem.ExchSeg);
                        dataInfo = ScripsStore.GetScripsInfo(posDataItem.UniqueKey, brokerSpecificCode);
                    }
                    else
                        dataInfo = posDataItem.mwItem;
                }
                else
                {
                    // Other segments are looked up by exchange and trading symbol.
                    dataInfo = ScripsStore.GetScripsInfo(posDataItem.ExchSeg, posDataItem.TradingSymbol);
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
                dataInfo = ScripsStore.GetScripsInfo(linebookSubItem.ExchSeg, linebookSubItem.TradSym);
            }
            else if (dataItem is FillBookItem fbookItem)
            {
                dataInfo = ScripsStore.GetScripsInfo(fbookItem.Exchange, fbookItem.TradingSymbol);
            }
            else if (dataItem is HoldingsItem holdItem)
            {
                // A holding may carry an NSE item, a BSE item or both; NSE is preferred when both
                // are present.
                if (holdItem.NSEmwItem != null)
                {
                    dataInfo = ScripsStore.GetScripsInfo(holdItem.NSEmwItem.Exchange, holdItem.NSEmwItem.Trading_Symbol);
                }
                else if (holdItem.BSEmwItem != null)
                {
                    dataInfo = ScripsStore.GetScripsInfo(holdItem.BSEmwItem.Exchange, holdItem.BSEmwItem.Trading_Symbol);
                }
            }
            else if (dataItem is OpChainItem opchItem)
            {
                // For an option-chain row, the call side is shown when its strike is at or below
                // the underlying's last price; otherwise the put side is shown.
                dataInfo = opchItem.callScrip.ScripInfo.StrikePrice <= opchItem.callScrip.UndScrip.LTP ? opchItem.callScrip : opchItem.putScrip;
            }
            else if (dataItem is ConstituentItem constItem2)
            {
                dataInfo = ScripsStore.GetScripsInfo(constItem2.Exchange, constItem2.TrdSym);
            }

            // A missing or blank row opens nothing.
            if (dataInfo == null || dataInfo.IsBlankRow) return false;

            // Only NSE and BSE listings pass; any other exchange gets an information box and the
            // window is not opened.
            if (dataInfo.Exchange != NorenConstants.Exchanges.NSE &&
                dataInfo.Exchange != NorenConstants.Exchanges.BSE)
            {
                UFT_Helper.ShowMessageBox(null, "CAPTION_SNAPQUOTE",
                    "STR_ERRWINCALLSPLEXCHNSEBSE", NorenConstants.IconType.Information);
                return false;
            }

            // The view model must resolve the security before the window opens; if it cannot, the
            // window is refused with an information box.
            if (!_vm.GetScripInfo(dataInfo))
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

            _vm.showSearch = Visibility.Visible;
            // The initial quote load is skipped when a back-calculation has been triggered. The
            // load is queued on the dispatcher so it runs after the window is shown.
            if (!_vm.isBackCalculationTrigerred)
            {
                Dispatcher.BeginInvoke(() =>
                {
                    _vm.GetScripInfo(false);
                });
            }
            // Focus is set at Loaded priority so it happens after layout has finished.
            Application.Current.Dispatcher.InvokeAsync(() =>
            {
                _vm.SetFocus();
            }, DispatcherPriority.Loaded);
        }
        #endregion

        #region Event Handlers...
        private void SnapQuoteWindow_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The right button is left for other handling and does not start a drag.
            if (e.RightButton != MouseButtonState.Pressed)
            {
                try
                {
                    // DragMove throws unless the left button is down; that exception is swallowed
                    // on purpose.
                    DragMove();
                }
                catch (Exception) { }
            }
        }

        private void FirehandleSelectionChanged()
        {
            _vm.OnScripSelectionChanged();
        }
        #endregion
        

        #region other routines...
        public override void WindowClosing()
        {
            // View-model data is cleared before the base class closes the window.
            _vm.ClearViewModelData();
            base.WindowClosing();
        }
        #endregion
    }
}
