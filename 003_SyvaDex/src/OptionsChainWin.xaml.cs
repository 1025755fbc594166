/*
 * Hosts the option chain as a dockable window whose grid binds to an option-chain view model
 * created in the constructor. Opening the window loads the chain for a passed market-watch item,
 * or for the one UFT_Helper reports as selected. Double-clicks on the buy and sell handlers open
 * an order page for the selected row, gated by an order-pad permission, while the straddle handler
 * opens the payoff window. The mouse handlers share one click timer, and closing the window clears
 * the view model's subscriptions.
 */
using System;
using DevExpress.Xpf.Grid;
using MilaBex;
using SyreVex;
using System.Windows;
using System.Windows.Input;
using SyvaDex.CustomControls;


namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for OptionsChainWin.xaml
    /// </summary>
    public sealed partial class OptionChainWin : UFT_DockWindow
    {
        private UFT_Stores.OptionChainViewModel _viewModel;
        /// <summary>
        /// Holds the time of the last click that did not complete a double-click. Every mouse
        /// handler shares it, so clicks handled by different handlers within 300 ms also pair up.
        /// </summary>
        private DateTime _lastTime;
        public OptionChainWin()
        {
            InitializeComponent();
            _viewModel = new UFT_Stores.OptionChainViewModel();
            _viewModel.DepthRefreshChanged(this);
            this.DataContext = _viewModel;
        }

        public static string RoleKey
        {
            get { return "UFT_OPT_CHAIN_X"; }
        }

        public override void OnInvokeDockWindow(object[] values)
        {
            base.OnInvokeDockWindow(values);
            // With no arguments it falls back to UFT_Helper.GetSelMwItem(false); if that returns
            // null, the chain is not built.
            if (values == null || (values != null && values.Length == 0))
            {
                object val = UFT_Helper.GetSelMwItem(false);
                if (val == null)
                    return;

                values = new object[] { val };
            }

            // Only a MarketWatchItem in the first slot builds the chain; other values and later
            // slots are ignored.
            object val1 = values[0];
            UFT_Stores.MarketWatchItem item = val1 as UFT_Stores.MarketWatchItem;
            if (item == null)
                return;

            _viewModel.BuildLVT(item);
        }

        /// <summary>
        /// Buys the call of the selected chain row. The buy/sell handlers differ only in the two
        /// flags passed to InvokeOrderPage1: first is true for buy, second is true for call.
        /// </summary>
        private void UpdateBuyCookie(object sender, MouseButtonEventArgs e)
        {
            // A single click only arms the timer; the order page opens on a second click within
            // 300 ms.
            if (!IsDoubleClick())
                return;

            if (_viewModel.SelectedOpChain == null)
                return;

            // Users without the AgileOrderPadID segment get the access-failure text both in the
            // log and in a warning box.
            if (NorenStores.userData.EnabledSegSet.Contains(UFTConstants.AgileOrderPadID))
                UFT_Invoker.InvokeOrderPage1(_viewModel.SelectedOpChain, true, true);
            else
            {
                UFT_Helper.ShowLogMessage(UFTConstants.AccessFailureMessage, string.Empty, default(MilaBex.NorenConstants.LogMsgType));
                UFT_Helper.ShowMessageBox(null, UFTConstants.AccessFailureMessage, UFTConstants.AccessFailureMessage, MilaBex.NorenConstants.IconType.Warning);
            }
        }

        /// <summary>
        /// Follows the same flow as buying a call, with flags false (sell) and true (call).
        /// </summary>
        private void SellCall(object sender, MouseButtonEventArgs e)
        {
            if (!IsDoubleClick())
                return;

            if (_viewModel.SelectedOpChain == null)
                return;

            if (NorenStores.userData.EnabledSegSet.Contains(UFTConstants.AgileOrderPadID))
                UFT_Invoker.InvokeOrderPage1(_viewModel.SelectedOpChain, false, true);
            else
            {
                UFT_Helper.ShowLogMessage(UFTConstants.AccessFailureMessage, string.Empty, default(MilaBex.NorenConstants.LogMsgType));
                UFT_Helper.ShowMessageBox(null, UFTConstants.AccessFailureMessage, UFTConstants.AccessFailureMessage, MilaBex.NorenConstants.IconType.Warning);
            }
        }

        private void OpenStraddleWin(object sender, MouseButtonEventArgs e)
        {
            if (!IsDoubleClick())
                return;

            if (_viewModel.SelectedOpChain == null)
                return;

            // The call is used when its strike is at or below the underlying LTP, otherwise the
            // put. Example: strike 100 with the underlying at 105 picks the call, and at 95 the
            // put.
            UFT_Stores.MarketWatchItem marketWatchItem = (_viewModel.SelectedOpChain.callScrip.ScripInfo.StrikePrice <= _viewModel.SelectedOpChain.callScrip.UndScrip.LTP) ? _viewModel.SelectedOpChain.callScrip : _viewModel.SelectedOpChain.putScrip;
            // Unlike the order handlers, this path has no order-pad permission check.
            NorenStores.uft_GCommands.OpenWindow("OptionStraddlePayOffWin", new object[] { marketWatchItem });
        }

        /// <summary>
        /// Passes flags true (buy) and false (put).
        /// </summary>
        private void BuyPut(object sender, MouseButtonEventArgs e)
        {
            if (!IsDoubleClick())
                return;

            if (_viewModel.SelectedOpChain == null)
                return;

            if (NorenStores.userData.EnabledSegSet.Contains(UFTConstants.AgileOrderPadID))
                UFT_Invoker.InvokeOrderPage1(_viewModel.SelectedOpChain, true, false);
            else
            {
                UFT_Helper.ShowLogMessage(UFTConstants.AccessFailureMessage, string.Empty, default(MilaBex.NorenConstants.LogMsgType));
                UFT_Helper.ShowMessageBox(null, UFTConstants.AccessFailureMessage, UFTConstants.AccessFailureMessage, MilaBex.NorenConstants.IconType.Warning);
            }
        }

        /// <summary>
        /// Passes flags false (sell) and false (put).
        /// </summary>
        private void SellPut(object sender, MouseButtonEventArgs e)
        {
            if (!IsDoubleClick())
                return;

            if (_viewModel.SelectedOpChain == null)
                return;

            if (NorenStores.userData.EnabledSegSet.Contains(UFTConstants.AgileOrderPadID))
                UFT_Invoker.InvokeOrderPage1(_viewModel.SelectedOpChain, false, false);
            else
            {
                UFT_Helper.ShowLogMessage(UFTConstants.AccessFailureMessage, string.Empty, default(MilaBex.NorenConstants.LogMsgType));
                UFT_Helper.ShowMessageBox(null, UFTConstants.AccessFailureMessage, UFTConstants.AccessFailureMessage, MilaBex.NorenConstants.IconType.Warning);
            }
        }

        /// <summary>
        /// Compares each click with the last stored click, and a detected double-click does not
        /// move _lastTime. With clicks at 0, 200 and 250 ms, both later clicks count, while a click
        /// at 400 ms only re-arms. The very first click is measured against DateTime's default
        /// value and so never counts.
        /// </summary>
        private bool IsDoubleClick() 
        {
            try
            {
                var newTime = DateTime.Now;
                if (newTime.Subtract(_lastTime).TotalMilliseconds < 300)
                    return true;

                _lastTime = newTime;
                return false;
            }
            catch
            {
                return false;
            }
        }

        public override void OnDockWindowClose()
        {
            base.OnDockWindowClose();
            // Subscriptions are released after the base close handling has run.
            _viewModel.ClearSubscriptions();
        }

        private void cmdShowHideToolBar_Click(object sender, RoutedEventArgs e)
        {
            // Delegates the toolbar toggle to the view model's command, with no parameter.
            _viewModel?.cmdShowHideToolBar.Execute(null);
        }

        private void UFT_DataGrid_CopyingToClipboard(object sender, CopyingToClipboardEventArgs e)
        {
            // Every copy from the grid also runs the view model's linktoExcelcommand.
            _viewModel.linktoExcelcommand();
        }
    }
}
