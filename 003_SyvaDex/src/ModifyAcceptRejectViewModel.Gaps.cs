using System.Collections.Generic;
using System.Linq;
using CozyMQSpace.Core.Utils;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed partial class ModifyAcceptRejectViewModel
    {
        /// <summary>
        /// Messages that came with each basket's modify request, by basket id.
        /// </summary>
        private readonly Dictionary<string, List<Msg>> requestMessages = new Dictionary<string, List<Msg>>();

        /// <summary>
        /// The window was opened to accept (true) or to reject (false) the modification.
        /// </summary>
        private bool _IsAcceptMode;
        public bool IsAcceptMode { get => _IsAcceptMode; set => SetProperty(ref _IsAcceptMode, value); }

        /// <summary>
        /// A modify request arrived: its messages are kept under the basket id.
        /// </summary>
        public void StoreModifyRequest(OmsProtos.BluBroadcastInfo info, List<Msg> messages)
        {
            if (info == null) return;
            requestMessages[info.BasketOrderId.ToString()] = messages ?? new List<Msg>();
        }

        /// <summary>
        /// A modify request arrived while the window is open: it goes straight into the window.
        /// </summary>
        public void ShowModifyRequest(OmsProtos.BluBroadcastInfo info, List<Msg> messages)
        {
            StoreModifyRequest(info, messages);
            FillData(info);
        }

        /// <summary>
        /// The basket's request was answered elsewhere: it leaves the pending requests, and the
        /// window is cleared when it showed that basket.
        /// </summary>
        public void RemoveRequest(OmsProtos.BasketOrderParams basketParams)
        {
            if (basketParams == null) return;
            string basketId = basketParams.BasketOrderId.ToString();
            CurrentBasketOrdsIds.Remove(basketId);
            requestMessages.Remove(basketId);
            if (SelectedItem?.BasketOrdId == basketId)
                ResetView();
        }

        /// <summary>
        /// Selects the first line of the selected basket.
        /// </summary>
        public void SelectFirstLine()
        {
            SelectedLineItem = SelectedItem?.LineData?.FirstOrDefault();
        }

        /// <summary>
        /// Brings the window to the front.
        /// </summary>
        public void ActivateWindow()
        {
            NorenStores.NorenWindows.modifyAcceptRejectWin?.Activate();
        }

        /// <summary>
        /// After the baskets were requested again: pending requests of baskets no longer in the
        /// book are dropped.
        /// </summary>
        public void DropStaleRequests()
        {
            foreach (string basketId in CurrentBasketOrdsIds.ToList())
            {
                if (NorenStores.bluStore?.GetBluBkLines(basketId) == null)
                {
                    CurrentBasketOrdsIds.Remove(basketId);
                    requestMessages.Remove(basketId);
                }
            }
        }

        /// <summary>
        /// Opens the window on one basket, to accept or to reject its modification.
        /// </summary>
        public void Show(BluBookItem basket, bool isAccept)
        {
            if (basket == null) return;
            IsBluBookInvoke = true;
            IsAcceptMode = isAccept;
            AcceptRejectBluParams = basket;
            SelectedItem = basket;
            AcceptRejectBack = basket.TransType == MilaBex.NorenConstants.BuyText ? BuyAcceptImageSource : SellAcceptImageSource;
            OpenWindow();
        }

        /// <summary>
        /// Shows the pending modify requests of working (non-algo) baskets.
        /// </summary>
        public void ShowWorkingOrders()
        {
            ShowPending(false);
        }

        /// <summary>
        /// Shows the pending modify requests of algo baskets.
        /// </summary>
        public void ShowAlgoOrders()
        {
            ShowPending(true);
        }

        private void ShowPending(bool algo)
        {
            BluBookItem first = CurrentBasketOrdsIds
                .Select(id => NorenStores.bluStore?.GetBluBkLines(id))
                .FirstOrDefault(b => b != null && string.IsNullOrEmpty(b.AlgoName) != algo);
            if (first == null)
            {
                UFT_Helper.ShowMessageBox(null, "NO ORDERS FOUND.", "No pending modify requests found.", MilaBex.NorenConstants.IconType.INFORMATION);
                return;
            }
            IsBluBookInvoke = true;
            AcceptRejectBluParams = first;
            SelectedItem = first;
            OpenWindow();
        }

        private void OpenWindow()
        {
            if (NorenStores.NorenWindows.modifyAcceptRejectWin == null)
                NorenStores.NorenWindows.modifyAcceptRejectWin = new ModifyAcceptRejectWin();
            if (!NorenStores.NorenWindows.modifyAcceptRejectWin.IsVisible)
                UFT_Invoker.InvokeWindow(NorenStores.NorenWindows.modifyAcceptRejectWin, false, null);
        }
    }
}
