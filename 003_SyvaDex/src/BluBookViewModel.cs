/*
 * Holds the state and commands of the basket book: the two docked panels, the global pause flag
 * and its tooltip, and the refresh, modify and cancel commands. SetView ties it to a BluBook
 * window and docks fresh panels there, and ShowPanels puts them back when they are closed or
 * hidden. Modify opens an edit window for the single selected basket. Cancel, after the user
 * confirms, sends a request for each selected basket that passes the access check. Refresh
 * re-requests basket updates from the NorenBluApi brokers.
 */
namespace SyvaDex
{
    using DevExpress.Xpf.Docking;
    using DevExpress.Xpf.Layout.Core;
    using MilaBex;
    using NorenBluApi;
    using SyreVex;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Timers;
    using SyvaDex.Properties;
    using SyvaDex.UFT_Stores;

    /// <summary>
    /// One instance is kept in NorenStores.bluBookViewModel and reused by each BluBook window.
    /// </summary>
    public sealed class BluBookViewModel : BaseWinViewModel
    {
        public BluBookViewModel()
        {
            BluBookPanels = new ObservableCollection<UFT_DocumentPanel>();
            // Commands are built once here; their setters below raise change notification only
            // when a different instance is assigned.
            cmdRefreshTimer = new RelayCommand(OnRefreshTimer);
            cmdModifyBlu = new RCommand<object>("cmdModify", ModifyBasket);
            cmdCancelBlu = new RCommand<object>("cmdModify", CancelBaskets);
        }

        public ObservableCollection<UFT_DocumentPanel> BluBookPanels
        {
            get => bluBookPanels;
            set => SetProperty(ref bluBookPanels, value, "BluBookPanels");
        }

        public OpenBluBook OpenBluBookPanel;

        private ObservableCollection<UFT_DocumentPanel> bluBookPanels;

        public CloseBluBook CloseBluBookPanel;

        public BluBook BluBookWindow;

        int isGlobalPause = 0;

        public int IsGlobalPause
        {
            get => isGlobalPause;
            set => SetProperty(ref isGlobalPause, value, "IsGlobalPause");
        }

        string globalPauseTooltip = "Click to reserve the Basket";

        public string GlobalPauseTooltip
        {
            get => globalPauseTooltip;

            set
            {
                // Ordinal comparison, so only a real text change raises the GlobalPauseTooltip
                // notification.
                if (string.Equals(globalPauseTooltip, value, StringComparison.Ordinal))
                    return;

                globalPauseTooltip = value;

                base.OnPropertyChanged("GlobalPauseTooltip");
            }
        }

        RelayCommand refreshTimerCommand;

        public RelayCommand cmdRefreshTimer
        {
            get => refreshTimerCommand;

            set
            {
                if (Equals(refreshTimerCommand, value)) return;

                refreshTimerCommand = value;
                OnPropertyChanged("cmdRefreshTimer");
            }
        }

        RCommand<object> cancelBluCommand;
        public RCommand<object> cmdCancelBlu
        {
            get => cancelBluCommand;

            set
            {
                if (Equals(cancelBluCommand, value)) return;

                cancelBluCommand = value;
                OnPropertyChanged(nameof(cmdCancelBlu));
            }
        }

        RCommand<object> modifyBluCommand;
        public RCommand<object> cmdModifyBlu
        {
            get => modifyBluCommand;

            set
            {
                if (Equals(modifyBluCommand, value)) return;

                modifyBluCommand = value;
                OnPropertyChanged("cmdModifyBlu");
            }
        }

        public void SetView(BluBook W)
        {
            BluBookWindow = W;
            CreatePanels();
        }

        /// <summary>
        /// Each call builds new panels: the open book fills the document group and the closed book
        /// docks below it. With no window set, the panels are created but not docked.
        /// </summary>
        public void CreatePanels()
        {
            OpenBluBookPanel = new OpenBluBook();

            BluBookWindow?.uFT_DockLayoutManager1.DockController.Dock(this.OpenBluBookPanel, BluBookWindow?.uFT_DocumentGroup, DockType.Fill);

            this.CloseBluBookPanel = new CloseBluBook();

            BluBookWindow?.uFT_DockLayoutManager1.DockController.Dock(this.CloseBluBookPanel, BluBookWindow?.uFT_DocumentGroup, DockType.Bottom);
        }

        public void ShowPanels()
        {
            if (OpenBluBookPanel != null)
            {
                OpenBluBookPanel.Visibility = System.Windows.Visibility.Visible;

                // A panel that was hidden, auto-hidden or closed is docked again in the same place
                // CreatePanels uses.
                if (OpenBluBookPanel.DockItemState == DockItemState.Hidden ||
                    OpenBluBookPanel.DockItemState == DockItemState.AutoHidden ||
                    OpenBluBookPanel.DockItemState == DockItemState.Closed)
                {
                    BluBookWindow?.uFT_DockLayoutManager1.DockController.Dock(OpenBluBookPanel, BluBookWindow?.uFT_DocumentGroup, DockType.Fill);
                }
            }
            if (CloseBluBookPanel != null)
            {
                CloseBluBookPanel.Visibility = System.Windows.Visibility.Visible;

                if (CloseBluBookPanel.DockItemState == DockItemState.Hidden || CloseBluBookPanel.DockItemState == DockItemState.AutoHidden ||
                    CloseBluBookPanel.DockItemState == DockItemState.Closed)
                {
                    BluBookWindow?.uFT_DockLayoutManager1.DockController.Dock(this.CloseBluBookPanel, BluBookWindow?.uFT_DocumentGroup, DockType.Bottom);
                }
            }
        }

        /// <summary>
        /// Requests basket order updates for the user and the user's pending assigned baskets, with
        /// replies going to the handler callbacks passed in. It then drops stale modify requests
        /// and refreshes basket fills.
        /// </summary>
        public void RefreshBaskets()
        {
            NorenBluApi.BluReqBroker.BluGetBasketOrderUpdateForUser(NorenStores.NorenBlu_Handler.FHandle_Blu_TriggerPopUpMsg_Broadcast, null);
            NorenBluApi.BluOrdBroker.BluGetPendingAssignBakset(NorenStores.NorenBlu_Handler.FHandle_BlueParam_ClosureMsg_Action_Denied, NorenStores.userData.LoggedInUser);

            // Created here when missing so DropStaleRequests always has an instance to run on.
            if (NorenStores.modifyAcceptRejectViewModel == null)
                NorenStores.modifyAcceptRejectViewModel = new ModifyAcceptRejectViewModel();

            NorenStores.modifyAcceptRejectViewModel.DropStaleRequests();

            NorenStores.bluStore.RefreshBasketFills(true);
        }

        public void ModifyBasket(object ReceiveParam)
        {
            if (OpenBluBookPanel == null)
                return;

            string message = string.Empty;

            // Only the grid's single selected item is modified; nothing happens when none is
            // selected or the check below fails.
            BluBookItem BasketItem = OpenBluBookPanel.bookGrid.SelectedItem as BluBookItem;
            if (BasketItem == null)
            {
                return;
            }

            bool isBuy = BasketItem.TransType == $"BUY";

            if (!DataValidator.CanModifyBasket(BasketItem, ref message, true))
            {
                return;
            }

            // An SP option type opens the modbsktspmis window and anything else opens modbsktmis;
            // both get the item, its side and two flags.
            if (BasketItem?.ScripInfo?.ScripInfo?.OptionType == "SP")
            {
                NorenStores.uft_GCommands.OpenWindow($"modbsktspmis", new object[] { BasketItem, isBuy, true, false });
            }
            else
            {
                NorenStores.uft_GCommands.OpenWindow($"modbsktmis", new object[] { BasketItem, isBuy, true, false });
            }

            // Afterwards the basket is focused in the shared basket store by its id.
            NorenStores.bluStore.FocusBasket(BasketItem.BasketOrdId);
        }

        public void CancelBaskets(object ReceiveParam)
        {
            OmsProtos.BasketOrderParams basketParams;

            List<BluBookItem> cancelItems = new List<BluBookItem>();

            var selectedRows = OpenBluBookPanel.bookView.GetSelectedRows();
            string message = string.Empty;
            string confirmText = string.Empty;

            long nanoSecs = 0;
            long timeStamp = 0;

            // An empty selection stops with an error before any window is created or request is
            // sent.
            if (selectedRows == null || selectedRows.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, "Select Row to cancel Basket!!", string.Empty, NorenConstants.IconType.Error);

                return;
            }

            // The create-basket window is created here when missing, before any cancel request is
            // sent.
            if (NorenStores.NorenWindows.bluCreateBasketWindow == null)
                NorenStores.NorenWindows.bluCreateBasketWindow = new BluCreateBaksetWindow();

            foreach (var Row in selectedRows)
            {
                var BasketItem = Row.Row as BluBookItem;

                // Rows that are not BluBookItem or fail the cancel access check are dropped;
                // message holds text set by the check.
                if (BasketItem != null && DataValidator.CheckBasketAccessForCancel(BasketItem, ref message, true))
                    cancelItems.Add(BasketItem);
            }

            if (cancelItems.Count == 0)
            {
                // With one row selected the check's own message is shown; with several, a generic
                // one.
                if (selectedRows.Count == 1)
                    UFT_Helper.ShowMessageBox(App.MainWindow, "Select Row to cancel Basket!!", message, NorenConstants.IconType.Error);
                else
                    UFT_Helper.ShowMessageBox(App.MainWindow, "Select Row to cancel Basket!!", "All Rows are already canceled/filled!", NorenConstants.IconType.Error);

                return;
            }

            if (cancelItems.Count == 1)
                confirmText = $"Are you sure to cancel Bascket Id {cancelItems[0].BasketOrdId}?";
            else
                confirmText = "Are you sure to cancel selected Baskets?";

            // Any answer other than 1 ends here and no cancel request is sent.
            if (UFT_Helper.ShowMessageBox(App.MainWindow, "Cancel Pendimg/Reserved Baskets", confirmText, NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Question, true, string.Empty) != 1) return;

            foreach (var BasketItem in cancelItems)
            {
                DateTimeOffset dTOff = DateTime.Now;

                timeStamp = dTOff.ToUnixTimeSeconds();

                dTOff = DateTime.Now;
                nanoSecs = dTOff.ToUnixTimeMilliseconds();

                // Milliseconds since the epoch have three more digits than seconds, so cutting off
                // the seconds' digit count leaves the millisecond part, which is then scaled to
                // nanoseconds. Example: with a 10-digit seconds value and a millisecond value
                // ending in 123, the substring is "123" and nanoSecs becomes 123000000.
                nanoSecs = long.Parse(nanoSecs.ToString().Substring(timeStamp.ToString().Length)) * (long)1000000;

                basketParams = new OmsProtos.BasketOrderParams();
                basketParams.BasketOrderId = UFT_Convertor.GetULongValue(BasketItem.BasketOrdId);
                basketParams.AcctId = BasketItem.AccId;
                basketParams.TradingSymbol = BasketItem.TradSym;
                basketParams.OrdSrc = "REG";
                basketParams.UserId = BasketItem.UserId;
                basketParams.NorenTimeStamp = (ulong)timeStamp;
                basketParams.NorenNsecs = (ulong)nanoSecs;

                // One request is sent per basket, and replies arrive at OnCancelBasketReply.
                NorenBluApi.BluOrdBroker.BluCancelBasket(NorenStores.NorenBlu_Handler.OnCancelBasketReply, basketParams);
            }
        }

        /// <summary>
        /// Runs through cmdRefreshTimer, which the constructor wires to this method.
        /// </summary>
        private void OnRefreshTimer()
        {
            RefreshBaskets();
        }
    }
}
