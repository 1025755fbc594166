/*
 * Moves incoming basket order updates from NorenHandlerData.BasketOrders to the accept/reject view
 * model in batches on the UI thread. StartProcessBasket runs at most one background drain loop at
 * a time, guarded by NorenHandlerData.BasketOrdersRunning. That loop keeps only the entries the
 * user owns and turns each into a basket row plus UI actions. It hands them to ProcessBatchInUI
 * every 100 rows and once more when the queue runs dry. ProcessBatchInUI lets only one dispatcher
 * batch be in flight, tracked by isUiBusy; when a batch is already in flight it returns false, and
 * the loop yields and retries.
 */
using MilaBex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed class BluBatchProcessStore
    {
        /// <summary>
        /// 0 while no batch is queued or running on the dispatcher; 1 from the moment
        /// ProcessBatchInUI schedules one until that batch's UI work ends.
        /// </summary>
        int isUiBusy = 0;

        public BluBatchProcessStore() { }

        public void StartProcessBasket()
        {
            // NorenHandlerData.BasketOrdersRunning works as a run-once flag: only the caller that flips it from 0
            // to 1 starts a drain loop; every other call returns at once.
            if (Interlocked.Exchange(ref NorenHandlerData.BasketOrdersRunning, 1) != 0) return;

            Task.Run(async () =>
            {
                try
                {
                    List<BasketAcceptItemData> pendingItems = new List<BasketAcceptItemData>(100);
                    List<Action> pendingActions = new List<Action>(100);

                    while (true)
                    {
                        while (NorenHandlerData.BasketOrders.TryDequeue(out var item))
                        {
                            // Each queued entry is a tuple of order parameters, server response
                            // and OrderInfo kind. The kind picks the ownership check below, and
                            // entries that fail it add nothing to either list.
                            var (param, response, type) = item;

                            bool shouldProcess = type switch
                            {
                                OrderInfo.Line => NorenStores.acceptRejectViewModel.IsUserOwnerLine(param, response),
                                OrderInfo.CancelBlu => NorenStores.acceptRejectViewModel.IsUserOwnerCancel(param, response),
                                _ => NorenStores.acceptRejectViewModel.IsUserOwner(param, response)
                            };

                            if (!shouldProcess) continue;

                            var basket = NorenStores.acceptRejectViewModel.BasketAcceptItemDataUpdate(param, response, type);
                            if (basket != null) pendingItems.Add(basket);

                            OmsProtos.BasketOrderParams localParam = param;
                            OrderInfo localType = type;

                            // Blu and Line entries also get a fill popup, Blu with false as the
                            // second argument. Other kinds add a null here, which ProcessBatchInUI
                            // skips, so the actions list grows by two for each kept entry.
                            pendingActions.Add(type == OrderInfo.Blu ? () => UFT_Helper.ShowBasketFill(localParam, false) :
                                   type == OrderInfo.Line ? () => UFT_Helper.ShowBasketFill(localParam) : (Action)null);

                            pendingActions.Add(() => NorenStores.acceptRejectViewModel.ButtonEnabledAndLogin(localType, localParam));

                            // Hand the full lists to the UI and start new ones, since the
                            // dispatcher reads them later and the loop must not keep adding to
                            // them.
                            if (pendingItems.Count >= 100)
                            {
                                var batchItems = pendingItems;
                                var batchActions = pendingActions;

                                pendingItems = new List<BasketAcceptItemData>(100);
                                pendingActions = new List<Action>(100);

                                while (!ProcessBatchInUI(batchItems, batchActions)) await Task.Yield();
                            }
                        }

                        // A final pass runs even with no new rows while BasketsList still holds
                        // baskets, so the window is shown again; isFinal is passed on to
                        // AcceptRejectBasketOrder.
                        if (pendingItems.Count > 0 || NorenStores.acceptRejectViewModel.BasketsList.Count > 0)
                        {
                            while (!ProcessBatchInUI(pendingItems, pendingActions, true)) await Task.Yield();

                            pendingItems = new List<BasketAcceptItemData>(100);
                            pendingActions = new List<Action>(100);
                        }

                        // Another StartProcessBasket call could have enqueued while we were
                        // processing — this recovers it by running another pass.
                        Interlocked.Exchange(ref NorenHandlerData.BasketOrdersRunning, 0);
                        // Leave when the queue is empty, or when another caller has already
                        // retaken the flag and runs its own loop; otherwise this loop retakes it
                        // and drains again.
                        if (NorenHandlerData.BasketOrders.Count == 0 ||
                            Interlocked.Exchange(ref NorenHandlerData.BasketOrdersRunning, 1) != 0)
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception ends the loop; clearing the flag below lets the next
                    // StartProcessBasket call start a new one.
                    UFT_Helper.LogException(ex);
                    Interlocked.Exchange(ref NorenHandlerData.BasketOrdersRunning, 0);   // ✅ clear the flag
                }
            });
        }

        bool ProcessBatchInUI(List<BasketAcceptItemData> batchItems, List<Action> batchActions, bool isFinal = false)
        {
            // An empty non-final batch counts as done; a final batch goes on even when empty so
            // the window can be reshown.
            if (batchItems.Count == 0 && !isFinal) return true;
            // Returning false schedules nothing; the caller yields and retries with the same
            // lists.
            if (Interlocked.CompareExchange(ref isUiBusy, 1, 0) != 0) return false;

            // BeginInvoke returns at once, so true means the batch is queued at Background
            // priority, not that it has run.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                try
                {
                    // Actions run before the rows are added, so fill popups and button state are
                    // updated first.
                    foreach (var action in batchActions.Where(x => x != null))
                        action();

                    if (batchItems.Count > 0)
                    {
                        NorenStores.acceptRejectViewModel.ShowAcceptRejectWindow();
                        NorenStores.acceptRejectViewModel.AcceptRejectBasketOrder(batchItems, isFinal);
                    }
                    else if (isFinal && NorenStores.acceptRejectViewModel.BasketsList.Count > 0)
                    {
                        NorenStores.acceptRejectViewModel.ShowAcceptRejectWindow();
                    }
                }
                finally
                {
                    // Released in finally so a throwing action or view model call does not leave
                    // every later batch refused.
                    Interlocked.Exchange(ref isUiBusy, 0);
                }
            }));
            return true;
        }
    }
}
