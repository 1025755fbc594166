/*
 * Receives basket, line and sub-line replies and broadcasts from the order API and applies them to
 * the shared NorenStores stores and view models. Most callbacks cast the incoming protobuf message
 * to one OmsProtos type and then run their work on the WPF UI thread through
 * Application.Current.Dispatcher, so store and view-model updates happen on that one thread. Reply
 * callbacks get an isError flag. On error they mostly re-enable the form button that sent the
 * request. Otherwise they test the request status and pass a message to
 * bluStore.SetQtyPriceForNextOrder and the log. High-volume broadcasts are queued in
 * NorenHandlerData and drained by two static async workers guarded by interlocked running flags,
 * while assign and cancel requests are queued for bluBatchStore.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using ProtoBuf;
using CozyMQSpace.Core.Utils;
using System.Text;
using SyreVex;
using NorenBluApi;
using System.Collections.Generic;
using MilaBex;
using OmsProtos;
using System.Threading;
using System.Threading.Tasks;

namespace SyvaDex
{
    /// <summary>
    /// Holds no fields, so everything it changes lives in shared static holders: NorenStores,
    /// NorenHandlerData, UFT_Exit and UFT_SettingStore. Handlers that start follow-up requests
    /// reach an instance through NorenStores.NorenBlu_Handler or use their own method groups as
    /// reply callbacks, so several methods here are both entry points and continuations of others.
    /// </summary>
    internal sealed class NorenUFTBluHandler
    {
        public NorenUFTBluHandler() { }
        /// <summary>
        /// Reply to a basket modify request, also reached from OnModifyBasketReply. On error the
        /// create-basket button comes back on whichever of the two forms exists. On a non-error
        /// reply with a payload, the payload is read as ASCII. When it contains the compared
        /// marker, the fill cells of the acknowledged basket are refreshed, and a pipe-separated
        /// payload also passes its second field on with the basket id.
        /// </summary>
        public void FHandle_Blu_ModifyBasket_Action_Accepted(IExtensible ieBroker, bool isError, byte[] arrPayload, byte[] arr)
        {
            // The cast runs on the receiving thread and the lambda below captures its result, so
            // the UI thread sees the same acknowledgement object.
            var basketAck = ieBroker as OmsProtos.BasketOrderAck;
            // Invoke is synchronous. The receiving thread waits until the lambda has run on the UI
            // thread before the method returns.
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isError)
                {
                    // Either form may not exist, so each view model is checked for null before its
                    // button is set. Both are re-enabled because the same reply can follow a
                    // request from either form.
                    if (NorenStores.bluCreateBasketViewModel != null) NorenStores.bluCreateBasketViewModel.EnableCreateBasketBtn = true;
                    if (NorenStores.bluSpreadViewModel != null) NorenStores.bluSpreadViewModel.EnableCreateBasketBtn = true;
                    return;
                }

                // A non-error reply without a payload changes nothing.
                if (arrPayload is not null)
                {
                    // Encoding.ASCII maps every byte above 127 to '?', so the marker test below
                    // only sees the 7-bit text.
                    string payload = Encoding.ASCII.GetString(arrPayload);
                    string[] parts = null;
                    // The decimal text of the basket id is the key for both store calls below.
                    string basketOrderId = basketAck.BasketOrderId.ToString();
                    // When the payload holds no '|', parts stays null, so only UpdateFillCells runs for the
                    // basket and StoreCreatedBluSublineForModify is skipped.
                    if (payload.Contains("|"))
                    {
                        // Split keeps empty fields, so "a||b" gives three parts and parts[1] is
                        // empty rather than "b".
                        parts = payload.Split('|');
                    }
                    // This is a substring test on the whole payload, so the marker may sit
                    // anywhere, including inside a pipe field.
                    if (payload.Contains(n.cor(-184411966)))
                    {
                        NorenStores.bluStore.UpdateFillCells(basketOrderId);
                        if (parts != null)
                        {
                            // The second pipe-separated field goes to StoreCreatedBluSublineForModify with the basket id; for
                            // a payload "x|y" that is "y".
                            NorenStores.bluStore.StoreCreatedBluSublineForModify(parts[1], basketOrderId);
                        }
                    }
                }
            });
        }
        /// <summary>
        /// Denied variant of the modify reply. Only an error reply has an effect, re-enabling the
        /// create-basket button on either form that exists. A non-error reply is not inspected.
        /// </summary>
        public void FHandle_Blu_ModifyBasket_Action_Denied(IExtensible ieBroker, bool isError, byte[] arrPayload, byte[] arr)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isError)
                {
                    if (NorenStores.bluCreateBasketViewModel != null) NorenStores.bluCreateBasketViewModel.EnableCreateBasketBtn = true;
                    if (NorenStores.bluSpreadViewModel != null) NorenStores.bluSpreadViewModel.EnableCreateBasketBtn = true;
                }
            });
        }
        /// <summary>
        /// Reply to a sub-line action, also reached from OnSubLineActionReply. On error only the
        /// create-sub-line button comes back. Otherwise a ReqStatus equal to the compared status
        /// builds a message from a prefix and RejReason, logs it as an error and stores it with
        /// false as the second argument and true as the third. In this class the third argument is
        /// true on rejection paths and false on success paths.
        /// </summary>
        public void FHandle_BlueLine_GEM_Action_Accepted(IExtensible ieBroker, bool isError, byte[] arrPayload, byte[] arr)
        {
            var basketAck = ieBroker as OmsProtos.BasketOrderAck;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isError == true)
                {
                    if (NorenStores.bluCreateSublineViewModel != null)
                    {
                        NorenStores.bluCreateSublineViewModel.EnableCreateSubLineBtn = true;
                    }
                    return;
                }
                // Ordinal string equality on ReqStatus. Any other status leaves nothing done, so
                // success replies are silent here.
                if (basketAck.ReqStatus == n.cor(-184317295))
                {
                    // Concatenating a null RejReason yields the prefix alone, so a rejection
                    // without a reason still produces a message.
                    string errorMessage = n.cor(-184441060) + basketAck.RejReason;
                    UFT_Helper.ShowLogMessage(errorMessage, n.cor(-184440962), NorenConstants.LogMsgType.Error);
                    NorenStores.bluStore.SetQtyPriceForNextOrder(errorMessage, false, true);
                }
            });
        }
        /// <summary>
        /// Reply to a line modification, also reached from OnModifyLineReply. It follows the same
        /// shape as the sub-line reply: an error re-enables the create-line button, and a rejected
        /// status is logged and stored with a line-specific prefix and the same argument flags.
        /// </summary>
        public void FHandle_BlueLine_MakeMultiline_Action_Accepted(IExtensible ieBroker, bool isError, byte[] arrPayload, byte[] arr)
        {
            var basketAck = ieBroker as OmsProtos.BasketOrderAck;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isError == true)
                {
                    if (NorenStores.bluCreateLineViewModel != null)
                    {
                        NorenStores.bluCreateLineViewModel.EnableCreateLineBtn = true;
                    }
                    return;
                }
                if (basketAck.ReqStatus == n.cor(-184317295))
                {
                    string errorMessage = n.cor(-184441521) + basketAck.RejReason;
                    UFT_Helper.ShowLogMessage(errorMessage, n.cor(-184440962), NorenConstants.LogMsgType.Error);
                    NorenStores.bluStore.SetQtyPriceForNextOrder(errorMessage, false, true);
                }
            });
        }
        /// <summary>
        /// Broadcast that a basket assignment has been settled. On the UI thread the basket is
        /// logged unless that is suppressed, and only when not cancelled is it handed to the alert
        /// store. It is then removed from both accept/reject view models. If another user owns it,
        /// it may also be dropped from the basket table.
        /// </summary>
        public void OnAssignBasketRequest(IExtensible ieBroker, byte[] arr, object data)
        {
            var basketParams = ieBroker as OmsProtos.BasketOrderParams;
            // The lambda captures this local. It turns false only for a grabbed basket started by
            // someone else when the user's segment set holds the tested segment.
            bool showLog = true;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (basketParams is null) return;

                // Example: GrabInd true, segment present, initiator "U2" and logged-in user "U1"
                // give showLog false. Neither acmb call below runs, but the alert call and every
                // removal step still run.
                if (basketParams.GrabInd && NorenStores.userData.EnabledSegSet.Contains(n.cor(-184317527)) && basketParams.BasketInitiatorUserId != NorenStores.userData.LoggedInUser)
                {
                    showLog = false;
                }

                // A cancelled quantity, or a BasketStatus of 54 or 52, only logs. Only the other
                // path hands the basket to bluAlertStore.SendBlualertMkt, with true for a basket.
                if (basketParams.CancelledQty > 0 || basketParams.BasketStatus == 54 || basketParams.BasketStatus == 52)
                {
                    if (showLog) UFT_Helper.acmb(basketParams, n.cor(-184358783));
                }
                else
                {
                    if (showLog) UFT_Helper.acmb(basketParams, n.cor(-184440117));
                    NorenStores.bluAlertStore.SendBlualertMkt(basketParams, true);
                }

                // The null-conditional calls do nothing when that view model has not been created
                // yet, so a broadcast arriving before the window exists is not an error.
                NorenStores.acceptRejectViewModel?.RemoveBasketOrder(basketParams, OrderInfo.Blu);
                NorenStores.modifyAcceptRejectViewModel?.RemoveRequest(basketParams);

                // For baskets owned by someone else, RemoveBlUFromTable always runs for admins and super-admins,
                // or when ahgq lacks the entry. For everyone else it runs only on a grabbed
                // basket.
                if (basketParams.BasketOwnerUserId != NorenStores.userData.LoggedInUser)
                {
                    // The early return skips the GrabInd test below, so for these users
                    // RemoveBlUFromTable runs once. Example: an admin viewing another owner's
                    // basket with GrabInd false still has it removed.
                    if (!NorenStores.userData.EnabledSegSet.Contains(n.cor(-184406356)) || NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.Admin || NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.SuperAdmin)
                    {
                        NorenStores.bluStore.RemoveBlUFromTable(basketParams.BasketOrderId);
                        return;
                    }
                    // Reached only by a non-admin user whose segment set holds the tested segment.
                    // Here only a grabbed basket leaves the table.
                    if (basketParams.GrabInd)
                    {
                        NorenStores.bluStore.RemoveBlUFromTable(basketParams.BasketOrderId);
                    }
                }
            });
        }
        /// <summary>
        /// Same flow as the basket broadcast, without the ownership and log-suppression checks.
        /// Here SendBlualertMkt gets false and the builder gets OrderInfo.Line.
        /// </summary>
        public void OnAssignBasketLineRequest(IExtensible ieBroker, byte[] arr, object data)
        {
            var lineParams = ieBroker as OmsProtos.BasketOrderParams;
            Application.Current.Dispatcher.Invoke(() =>
            {
                // A message of another type casts to null and stops the handler before any store
                // is touched.
                if (lineParams is null) return;

                // Only CancelledQty decides the branch here. BasketStatus is not examined, unlike
                // in the basket handler.
                if (lineParams.CancelledQty > 0)
                {
                    UFT_Helper.acmb(lineParams, n.cor(-184358783));
                }
                else
                {
                    UFT_Helper.acmb(lineParams, n.cor(-184440117));
                    NorenStores.bluAlertStore.SendBlualertMkt(lineParams, false);
                }
                // The line is removed from the accept/reject list on both branches, after logging.
                NorenStores.acceptRejectViewModel?.RemoveBasketOrder(lineParams, OrderInfo.Line);
            });
        }
        /// <summary>
        /// Sub-line counterpart of the line handler. It follows the same branch on CancelledQty,
        /// passes false to SendBlualertMkt, and removes the entry with OrderInfo.SubLine.
        /// </summary>
        public void OnAssignBasketSubLineRequest(IExtensible ieBroker, byte[] arr, object data)
        {
            var subLineParams = ieBroker as OmsProtos.BasketOrderParams;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (subLineParams is null) return;

                // Example: CancelledQty 5 logs with the cancel text and skips the alert.
                // CancelledQty 0 logs with the other text and sends the alert.
                if (subLineParams.CancelledQty > 0)
                {
                    UFT_Helper.acmb(subLineParams, n.cor(-184358783));
                }
                else
                {
                    UFT_Helper.acmb(subLineParams, n.cor(-184440117));
                    NorenStores.bluAlertStore.SendBlualertMkt(subLineParams, false);
                }
                NorenStores.acceptRejectViewModel?.RemoveBasketOrder(subLineParams, OrderInfo.SubLine);
            });
        }
        /// <summary>
        /// Denied reply to a basket creation. Only an error reply has an effect: the create-basket
        /// form's button is re-enabled.
        /// </summary>
        public void FHandle_Blu_CreateBasket_Action_Denied(IExtensible ieBroker, bool isError, byte[] arrPayload, byte[] arr)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isError == true)
                {
                    NorenStores.bluCreateBasketViewModel.EnableCreateBasketBtn = true;
                }
            });
        }
        /// <summary>
        /// Rejected acknowledgement of a basket modify. Unlike most handlers, the cast happens
        /// inside the lambda. A rejection is logged as an error, stored with true for both flags,
        /// and shown as a warning pop-up in the Blu category with no owner window.
        /// </summary>
        public void FHandle_Blu_Rejected_Ack_Blu_Modify(IExtensible ieBroker, bool isError, byte[] arrPayload, byte[] arr)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                var basketAck = ieBroker as OmsProtos.BasketOrderAck;
                // && short-circuits, so ReqStatus is read only when isError is false.
                if (!isError && basketAck.ReqStatus == n.cor(-184317295))
                {
                    string errorMessage = n.cor(-184440104) + basketAck.RejReason;
                    UFT_Helper.ShowLogMessage(errorMessage, n.cor(-184440962), NorenConstants.LogMsgType.Error);
                    NorenStores.bluStore.SetQtyPriceForNextOrder(errorMessage, true, true);
                    UFT_Helper.ShowPopUpMessage((Window)null, NorenConstants.MultiPopUpCategory.Blu, errorMessage, NorenConstants.IconType.Warning);
                }
            });
        }
        /// <summary>
        /// Denied reply to a multiline request. On error the create-line button comes back and
        /// CheckMultiline is cleared so the form drops the multiline choice. Otherwise the basket's
        /// lines are looked up before the status test, and a rejected status stores the bare reason
        /// and logs it with a prefix.
        /// </summary>
        public void FHandle_BlueLine_MakeMultiline_Action_Denied(IExtensible ieBroker, bool isError, byte[] arrPayload, byte[] arr)
        {
            var basketAck = ieBroker as OmsProtos.BasketOrderAck;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isError == true)
                {
                    NorenStores.bluCreateLineViewModel.EnableCreateLineBtn = true;
                    NorenStores.bluCreateLineViewModel.CheckMultiline = false;
                    return;
                }
                // Runs for every non-error reply, before the status test, and its return value is
                // not kept.
                NorenStores.bluStore.GetBluBkLines(basketAck.BasketOrderId.ToString());
                if (basketAck.ReqStatus == n.cor(-184317295))
                {
                    // The stored message is RejReason alone, while the log line below adds a
                    // prefix.
                    NorenStores.bluStore.SetQtyPriceForNextOrder(basketAck.RejReason, false, true);
                    UFT_Helper.ShowLogMessage(n.cor(-184440072) + basketAck.RejReason, n.cor(-184440962), NorenConstants.LogMsgType.Error);
                }
            });
        }
        /// <summary>
        /// Passed as the callback to BluReqBroker.BluGetLineUserDetails by the create-line
        /// handlers. Does nothing once UFT_Exit.closing is set.
        /// </summary>
        public void FHandle_Blu_LineOwnerDetails(IExtensible ieBroker, bool isError, byte[] arrPayload, byte[] arr)
        {
            var broadcastParams = ieBroker as OmsProtos.BluBroadcastParams;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (UFT_Exit.closing) return;
                // The line book view model is created before the error check, so even an error
                // reply leaves NorenStores.lineBookViewModel set.
                if (NorenStores.lineBookViewModel == null) NorenStores.lineBookViewModel = new LineBookViewModel();
                // The view model above is created before this test, and the exit test comes before
                // both.
                if (isError) return;

                // The line is added first and then its root trade. Both pass true as the last
                // argument, while the Orders worker passes false for the same calls.
                NorenStores.bluStore.Add_LineToTable(broadcastParams, true);
                NorenStores.bluStore.Add_RootTradeToTable(broadcastParams, string.Empty, true);
            });
        }
        /// <summary>
        /// Broadcast of the algo executor state, shown as a global pause on both the line book and
        /// the basket book. MsgFlag 1 sets IsGlobalPause to 2 with one tooltip, and MsgFlag 0 sets
        /// it to 0 with the other. Any other flag value, and a message of another type, changes
        /// nothing.
        /// </summary>
        public void FHandle_Blu_AlgoStatus_Broadcast(IExtensible ieBroker, bool isError, byte[] arrPayload, byte[] arr)
        {
            var algoStatus = ieBroker as OmsProtos.AlgoExecutorStatus;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (UFT_Exit.closing) return;
                // Created before the error test, so the writes below find a line book view model
                // even when none was open.
                if (NorenStores.lineBookViewModel == null) NorenStores.lineBookViewModel = new LineBookViewModel();
                if (isError) return;

                if (algoStatus is not null)
                {
                    // Both books get the same value and tooltip, so their pause indicators stay in
                    // step.
                    if (algoStatus.MsgFlag == 1)
                    {
                        NorenStores.lineBookViewModel.IsGlobalPause = 2;
                        NorenStores.lineBookViewModel.GlobalPauseTooltip = n.cor(-184441101);

                        NorenStores.bluBookViewModel.IsGlobalPause = 2;
                        NorenStores.bluBookViewModel.GlobalPauseTooltip = n.cor(-184441101);
                    }
                    else if (algoStatus.MsgFlag == 0)
                    {
                        NorenStores.lineBookViewModel.IsGlobalPause = 0;
                        NorenStores.lineBookViewModel.GlobalPauseTooltip = n.cor(-184413505);

                        NorenStores.bluBookViewModel.IsGlobalPause = 0;
                        NorenStores.bluBookViewModel.GlobalPauseTooltip = n.cor(-184413505);
                    }
                }
            });
        }
        /// <summary>
        /// Reply to a basket-limit request. The payload is decoded on the receiving thread before
        /// dispatching. On "SUCCESS" with no RejReason a fixed text is logged. With a reason, the
        /// reason is logged, stored, and the user gets a Yes/No box. Any other status stores and
        /// logs the reason and shows it in an error box.
        /// </summary>
        public void FHandle_BlueTotAlgo_MybasketInfo_Accepted(IExtensible ieBroker, bool isError, byte[] arrPayload, byte[] arr)
        {
            var totBasketLimit = ieBroker as OmsProtos.BluTotBsktLmt;
            string payload = string.Empty;
            if (arrPayload is not null)
            {
                payload = Encoding.ASCII.GetString(arrPayload);
            }
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isError == false && totBasketLimit is not null)
                {
                    // Compared with the literal "SUCCESS", not with the rejected-status value that
                    // other handlers test, so every non-SUCCESS status takes the error branch.
                    if (totBasketLimit.ReqStatus == "SUCCESS")
                    {
                        if (string.IsNullOrEmpty(totBasketLimit.RejReason))
                        {
                            UFT_Helper.ShowLogMessage(n.cor(-184441188), n.cor(-184318622), NorenConstants.LogMsgType.Normal);
                        }
                        else
                        {
                            UFT_Helper.ShowLogMessage(totBasketLimit.RejReason, n.cor(-184318622), NorenConstants.LogMsgType.Normal);
                            NorenStores.bluStore.SetQtyPriceForNextOrder(totBasketLimit.RejReason, true, true);
                            // Only a dialog result of 1 lets the code continue to the
                            // form-clearing step. Any other result returns with the form left as
                            // it was.
                            if (SyreVex.NorenControlsStore.UFT_Actions.ShowMessageBoxDailog((Window)null, n.cor(-184319943), totBasketLimit.RejReason + n.cor(-184441270), ApiConstants.MsgBoxButtons.YesNo) != 1)
                            {
                                return;
                            }
                        }
                        // Reached on SUCCESS either with no reason or after the dialog returned 1.
                        // The upload form is cleared only for the one compared payload.
                        if (!string.IsNullOrEmpty(payload) && payload == n.cor(-184395787))
                        {
                            NorenStores.bluUploadViewModel?.ClearForm();
                        }
                    }
                    else
                    {
                        // Stored with true for both flags, like the other rejection paths that
                        // pass true as the second argument.
                        NorenStores.bluStore.SetQtyPriceForNextOrder(totBasketLimit.RejReason, true, true);
                        UFT_Helper.ShowLogMessage(n.cor(-184441238) + totBasketLimit.RejReason, n.cor(-184318622), NorenConstants.LogMsgType.Normal);
                        UFT_Helper.ShowMessageBox((Window)null, n.cor(-184319985), totBasketLimit.RejReason, NorenConstants.IconType.Error);
                    }
                }
            });
        }
        /// <summary>
        /// Reply to a basket-book action. On error the ASCII payload names a follow-up by marker
        /// and carries pipe-separated ids: parts[0] goes to the basket lookups and parts[1] to the
        /// line lookups. The markers are tested in order and the first match wins. After any error
        /// payload the two underline views are refreshed and a log line is written. A non-error
        /// reply adds the root trade with the payload.
        /// </summary>
        public void FHandle_Blu_BookAction_Accepted(IExtensible ieBroker, bool isError, byte[] arrPayload, byte[] arr)
        {
            var broadcastParams = ieBroker as OmsProtos.BluBroadcastParams;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (UFT_Exit.closing) return;
                // Created before the error test, so the later window and store calls find an open
                // basket book view model.
                if (NorenStores.openBluBookViewModel == null) NorenStores.openBluBookViewModel = new OpenBluBookViewModel();

                string payload = string.Empty;
                if (arrPayload is not null)
                {
                    payload = Encoding.ASCII.GetString(arrPayload);
                }

                if (isError)
                {
                    // Example: for a payload whose first pipe field is "123" and which contains
                    // this marker, the basket item found for "123" is passed alone to the window
                    // opened by name.
                    if (payload.Contains(n.cor(-184441226)))
                    {
                        string[] parts = payload.Split('|');
                        UFT_Stores.BluBookItem basketItem = NorenStores.bluStore.GetBluBkLines(parts[0]);
                        NorenStores.uft_GCommands.OpenWindow(n.cor(-184441319), new object[] { basketItem });
                    }
                    else if (payload.Contains(n.cor(-184441286)))
                    {
                        string[] parts = payload.Split('|');
                        // This branch needs at least three pipe fields, since it passes the first
                        // and third to AddOrderToLineMap.
                        NorenStores.bluStore.AddOrderToLineMap(parts[0], parts[2]);
                    }
                    else if (payload.Contains(n.cor(-184440881)))
                    {
                        string[] parts = payload.Split('|');
                        UFT_Stores.BluBookItem basketItem = NorenStores.bluStore.GetBluBkLines(parts[0]);
                        // Opens the same window as the first marker, with an extra true after the
                        // basket item.
                        NorenStores.uft_GCommands.OpenWindow(n.cor(-184441319), new object[] { basketItem, true });
                    }
                    else if (payload.Contains(n.cor(-184440873)))
                    {
                        string[] parts = payload.Split('|');
                        UFT_Stores.BluBookItem basketItem = NorenStores.bluStore.GetBluBkLines(parts[0]);
                        // Needs at least two pipe fields.
                        UFT_Stores.LineBookItem lineItem = NorenStores.bluStore.GetBluBkLine(parts[0], parts[1]);
                        // When GetBluBkLine finds no line item, the item returned by GetBluBkLine with a null
                        // third argument is used instead.
                        if (lineItem == null)
                        {
                            // The fallback calls the three-argument overload with a null third
                            // argument, and whatever it returns is passed on, even null.
                            lineItem = NorenStores.bluStore.GetBluBkLine(parts[0], parts[1], (string)null);
                        }
                        // Argument order here is line item, true, basket item, unlike the
                        // basket-only branches above.
                        NorenStores.uft_GCommands.OpenWindow(n.cor(-184441319), new object[] { lineItem, true, basketItem });
                    }
                    else if (payload.Contains(n.cor(-184440835)))
                    {
                        string[] parts = payload.Split('|');
                        // The basket lookup runs before the line lookup, but its result is not
                        // kept. Only the line item reaches the second window name.
                        NorenStores.bluStore.GetBluBkLines(parts[0]);
                        UFT_Stores.LineBookItem lineItem = NorenStores.bluStore.GetBluBkLine(parts[0], parts[1]);
                        NorenStores.uft_GCommands.OpenWindow(n.cor(-184440957), new object[] { lineItem });
                    }
                    // These refreshes run after every error payload, including one that matched no
                    // marker.
                    NorenStores.bluLineUnderlineViewModel?.RefreshUnderlineLines();
                    NorenStores.bluUnderlinesViewModel?.RefreshUnderLines();
                    UFT_Helper.ShowLogMessage(n.cor(-184440925), string.Empty, NorenConstants.LogMsgType.Normal);
                    return;
                }

                // On success the decoded payload, or the empty string when there was none, is
                // passed with the root trade.
                NorenStores.bluStore.Add_RootTradeToTable(broadcastParams, payload, true);
            });
        }
        /// <summary>
        /// Rejected reply to a sub-line request. On error the create-sub-line button comes back and
        /// CheckMultiline is cleared. A rejected status stores the bare reason with false as the
        /// second argument and logs it with a prefix.
        /// </summary>
        public void FHandle_Blu_Subline_Action_Rejected(IExtensible ieBroker, bool isError, byte[] arrPayload, byte[] arr)
        {
            var basketAck = ieBroker as OmsProtos.BasketOrderAck;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isError)
                {
                    NorenStores.bluCreateSublineViewModel.EnableCreateSubLineBtn = true;
                    NorenStores.bluCreateSublineViewModel.CheckMultiline = false;
                    return;
                }
                if (basketAck.ReqStatus == n.cor(-184317295))
                {
                    NorenStores.bluStore.SetQtyPriceForNextOrder(basketAck.RejReason, false, true);
                    UFT_Helper.ShowLogMessage(n.cor(-184440994) + basketAck.RejReason, n.cor(-184440962), NorenConstants.LogMsgType.Error);
                }
            });
        }
        /// <summary>
        /// Skipped once UFT_Exit.closing is set, or on error. Unlike FHandle_Blu_LineOwnerDetails, it
        /// does not create NorenStores.lineBookViewModel.
        /// </summary>
        public void FHandle_Blu_LineOpenOrders_Request(IExtensible ieBroker, bool isError, byte[] arrPayload, byte[] arr)
        {
            var broadcastParams = ieBroker as OmsProtos.BluBroadcastParams;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (UFT_Exit.closing) return;
                if (isError) return;

                // Adds the line with true as the last argument, as the owner-details callback
                // does.
                NorenStores.bluStore.Add_LineToTable(broadcastParams, true);
            });
        }
        /// <summary>
        /// Broadcast asking this user to approve a basket modification. The request is first
        /// offered to CSBCreateItem. If that does not take it, the request is stored in the modify
        /// accept/reject view model and, once the app is Ready, shown either in the open window or
        /// by opening it.
        /// </summary>
        public void OnApproveModifyBasketRequest(IExtensible ieBroker, byte[] arr, object data)
        {
            var broadcastInfo = ieBroker as OmsProtos.BluBroadcastInfo;
            // data must be a List<Msg>. A different type makes the cast throw and null makes the
            // constructor throw, both on the receiving thread. The new list is a separate list, so
            // the caller's later changes to its own list do not reach the stored request.
            var messages = new List<Msg>((List<Msg>)data);
            Application.Current.Dispatcher.Invoke(() =>
            {
                // A custom basket group waiting on this basket places its sub-lines and answers the request itself.
                if (CSBCreateItem.HandleBasketModifyRequest(broadcastInfo, messages)) return;
                // The window is created before its view model is used. The request is stored
                // whether or not the app is Ready, so a request that arrives during start-up is
                // kept but not shown.
                if (NorenStores.NorenWindows.modifyAcceptRejectWin is null) NorenStores.NorenWindows.modifyAcceptRejectWin = new ModifyAcceptRejectWin();

                NorenStores.modifyAcceptRejectViewModel.StoreModifyRequest(broadcastInfo, messages);
                // Only once the app is Ready. When UFT_Helper.IsModifyAcceptRejectOpen() holds, ShowModifyRequest runs at once;
                // otherwise the work is handed to UFT_Helper.RunOnStaThreadWhenReady with 150.
                if (NorenStores.AppStatus == NorenConstants.AppStatus.Ready)
                {
                    if (UFT_Helper.IsModifyAcceptRejectOpen())
                    {
                        NorenStores.modifyAcceptRejectViewModel.ShowModifyRequest(broadcastInfo, messages);
                        return;
                    }
                    // The delayed work opens the window for this broadcast, selects its first line
                    // and brings it to the front, in that order.
                    UFT_Helper.RunOnStaThreadWhenReady(150, () =>
                    {
                        UFT_Invoker.InvokeWindow_ModifyAcceptReject(broadcastInfo);
                        NorenStores.modifyAcceptRejectViewModel.SelectFirstLine();
                        NorenStores.modifyAcceptRejectViewModel.ActivateWindow();
                    });
                }
            });
        }
        /// <summary>
        /// Cancel approval request. There is no UI-thread step here: the basket and a copy of the
        /// messages are queued for the batch store with OrderInfo.CancelBlu, and processing is
        /// started.
        /// </summary>
        public void OnApproveCancelRequest(IExtensible ieBroker, byte[] arr, object data)
        {
            var basketParams = ieBroker as OmsProtos.BasketOrderParams;

            var messages = new List<Msg>((List<Msg>)data);
            // No dispatcher step here. The basket and a copy of the messages go onto BasketOrders tagged
            // CancelBlu, and bluBatchStore.StartProcessBasket is called on the caller thread. The two handlers below do the
            // same with OrderInfo.Blu and OrderInfo.Line.
            NorenHandlerData.BasketOrders.Enqueue(new Tuple<BasketOrderParams, object, OrderInfo>(basketParams, messages, OrderInfo.CancelBlu));
            // The item is enqueued before StartProcessBasket runs, so it is already in the queue
            // when processing starts.
            NorenStores.bluBatchStore.StartProcessBasket();

        }
        /// <summary>
        /// Assignment request for a whole basket, queued with OrderInfo.Blu for the batch store.
        /// </summary>
        public void OnNotifyAssignBasketReq(IExtensible ieBroker, byte[] arr, object data)
        {
            var basketParams = ieBroker as OmsProtos.BasketOrderParams;

            var messages = new List<Msg>((List<Msg>)data);
            NorenHandlerData.BasketOrders.Enqueue(new Tuple<BasketOrderParams, object, OrderInfo>(basketParams, messages, OrderInfo.Blu));
            NorenStores.bluBatchStore.StartProcessBasket();
        }
        /// <summary>
        /// Assignment request for a line, queued with OrderInfo.Line for the batch store.
        /// </summary>
        public void OnNotifyAssignBasketLineReq(IExtensible ieBroker, byte[] arr, object data)
        {
            var basketParams = ieBroker as OmsProtos.BasketOrderParams;
            var messages = new List<Msg>((List<Msg>)data);
            NorenHandlerData.BasketOrders.Enqueue(new Tuple<BasketOrderParams, object, OrderInfo>(basketParams, messages, OrderInfo.Line));
            NorenStores.bluBatchStore.StartProcessBasket();
        }
        /// <summary>
        /// Grabbed basket broadcast, handled as a sub-line. Once the app is Ready, a line owner equal to
        /// the sub-line owner takes the czm path and returns. A different owner goes through
        /// UFT_Invoker.LaunchAcceptRejectWindow first and then the common path. Any other status uses the common path
        /// directly.
        /// </summary>
        public void OnNotifyAssignBasketSubLineReq(IExtensible ieBroker, byte[] arr, object data)
        {
            var basketParams = ieBroker as OmsProtos.BasketOrderParams;

            var messages = new List<Msg>((List<Msg>)data);
            Application.Current.Dispatcher.Invoke(() =>
            {
                // The accept/reject window is created first, so the view model calls below have a
                // window to work with.
                if (NorenStores.NorenWindows.acceptRejectWindow is null) NorenStores.NorenWindows.acceptRejectWindow = new AcceptRejectWindow();

                // The search filters are cleared before any branch.
                NorenStores.acceptRejectViewModel.RemoveBasketSearchFilters();
                // When the app is not Ready, only the item update and the log call at the end run,
                // and no window is launched.
                if (NorenStores.AppStatus == NorenConstants.AppStatus.Ready)
                {
                    // Example: owners "U1" and "U1" send the alert response, log, and return
                    // without touching the item list. Owners "U1" and "U2" launch the window and
                    // then update the list.
                    if (basketParams.LineOwnerUserId == basketParams.SubLineOwnerUserId)
                    {
                        NorenStores.acceptRejectViewModel.SendAlertResponseForSubLineOrder(basketParams, messages);
                        UFT_Helper.acmb(basketParams);
                        return;
                    }
                    UFT_Invoker.LaunchAcceptRejectWindow(OrderInfo.SubLine, new object[] { basketParams });
                }
                NorenStores.acceptRejectViewModel.BasketAcceptItemDataUpdate(basketParams, messages, OrderInfo.SubLine);
                UFT_Helper.acmb(basketParams);
            });
        }
        /// <summary>
        /// Basket broadcast with a high message rate. It only queues, and the UI work happens in
        /// BluBroadcastPriWorker_NorenApi1, so the receiving thread is never blocked on the
        /// dispatcher.
        /// </summary>
        public void OnBluUpdates(IExtensible ieBroker, string[] arr)
        {
            var broadcastParams = ieBroker as OmsProtos.BluBroadcastParams;
            // Enqueue first, then schedule. Interlocked.Exchange turns BroadcastOrdersRunning from 0 to 1 for exactly
            // one caller, so at most one worker is scheduled at a time; later broadcasts only add
            // to BCastOrders. Background priority lets input and rendering run before the drain.
            NorenHandlerData.BCastOrders.Enqueue(broadcastParams);

            // BeginInvoke with a Func<Task> starts the async worker on the UI thread. The
            // dispatcher does not wait for the worker's awaits, so the flag, not the dispatcher,
            // marks the worker as running.
            if (Interlocked.Exchange(ref NorenHandlerData.BroadcastOrdersRunning, 1) == 0)
                Application.Current.Dispatcher.BeginInvoke(new Func<Task>(BluBroadcastPriWorker_NorenApi1), DispatcherPriority.Background);
        }
        /// <summary>
        /// Alert broadcast. BeginInvoke means the receiving thread does not wait. Alerts are acted
        /// on only when the notification settings hold an entry under the compared key. The entry's
        /// Sound, Toast and Popup flags each enable one channel. The log line, the store update and
        /// the report refresh run whenever the entry exists.
        /// </summary>
        public void OnAlertUpdates(IExtensible ieBroker, string[] arr)
        {
            var alert = ieBroker as OmsProtos.BluAlert;

            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // A null alert, from another message type, or a missing settings entry drops the
                // alert entirely, including the store update.
                if (alert is not null && UFT_SettingStore.Notifications.ContainsKey(n.cor(-184452946)))
                {
                    NotifyTabClass notifySettings = UFT_SettingStore.Notifications[n.cor(-184452946)];
                    if (notifySettings.Sound)
                    {
                        UFT_Helper.PlaySound();
                    }
                    if (notifySettings.Toast)
                    {
                        NotifyManager.NotifyError(alert.AlertText, false);
                    }
                    if (notifySettings.Popup)
                    {
                        UFT_Helper.ShowPopUpMessage((Window)null, NorenConstants.MultiPopUpCategory.BluAlert, alert.AlertText, NorenConstants.IconType.Information);
                    }
                    UFT_Helper.ShowLogMessage(alert.AlertText, n.cor(-184318622), NorenConstants.LogMsgType.Alert);
                    NorenStores.bluStore.RaiseBluAlert(alert);
                    NorenStores.bluAlertReportVM?.RefreshAllAlert();
                }
            }));
        }
        /// <summary>
        /// Line broadcast. It is queued and drained by PrimaryBluOpenWorker_NorenApi1.
        /// </summary>
        public void OnBluLineUpdates(IExtensible ieBroker, string[] arr)
        {
            var broadcastParams = ieBroker as OmsProtos.BluBroadcastParams;
            // Same single-worker scheme as OnBluUpdates, using Orders
            // and OrdersRunning.
            NorenHandlerData.Orders.Enqueue(broadcastParams);

            // If the exchange returns 1, a worker is already scheduled or running and will pick
            // this item up from the queue.
            if (Interlocked.Exchange(ref NorenHandlerData.OrdersRunning, 1) == 0)
                Application.Current.Dispatcher.BeginInvoke(new Func<Task>(PrimaryBluOpenWorker_NorenApi1), DispatcherPriority.Background);
        }
        /// <summary>
        /// Rejection from the order gateway, passed to bluStore.OnBluFix with false. A message of
        /// another type is ignored.
        /// </summary>
        public void OnBluFixRejUpdate(IExtensible ieBroker, string[] arr)
        {
            var rejectionParams = ieBroker as FixRejectionParams;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (rejectionParams != null)
                {
                    NorenStores.bluStore.OnBluFix(rejectionParams, false);
                }
            });
        }
        /// <summary>
        /// Same flag mapping as FHandle_Blu_AlgoStatus_Broadcast, but without the exit and error
        /// checks and without creating NorenStores.lineBookViewModel.
        /// </summary>
        public void OnBluGlobalPause(IExtensible ieBroker, string[] arr)
        {
            var algoStatus = ieBroker as AlgoExecutorStatus;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (algoStatus is not null)
                {
                    // Flag 1 maps to pause state 2 and flag 0 to state 0. Other flag values leave
                    // both books unchanged.
                    if (algoStatus.MsgFlag == 1)
                    {
                        NorenStores.lineBookViewModel.IsGlobalPause = 2;
                        NorenStores.lineBookViewModel.GlobalPauseTooltip = n.cor(-184441101);

                        NorenStores.bluBookViewModel.IsGlobalPause = 2;
                        NorenStores.bluBookViewModel.GlobalPauseTooltip = n.cor(-184441101);
                    }
                    else if (algoStatus.MsgFlag == 0)
                    {
                        NorenStores.lineBookViewModel.IsGlobalPause = 0;
                        NorenStores.lineBookViewModel.GlobalPauseTooltip = n.cor(-184413505);

                        NorenStores.bluBookViewModel.IsGlobalPause = 0;
                        NorenStores.bluBookViewModel.GlobalPauseTooltip = n.cor(-184413505);
                    }
                }

            });
        }
        /// <summary>
        /// Scroller trigger broadcast. On success, a payload equal to the compared value forces a
        /// hold/unhold on the open line book, if there is one. Any other payload, including none,
        /// adds the trade to the basket table with the tag used below.
        /// </summary>
        public void FHandle_Blu_TriggerScroller_Broadcast(IExtensible ieBroker, bool isError, byte[] arrPayload, byte[] arr)
        {
            var broadcastParams = ieBroker as OmsProtos.BluBroadcastParams;
            Application.Current.Dispatcher.Invoke(() =>
            {
                string payload = string.Empty;
                if (arrPayload is not null)
                {
                    payload = Encoding.ASCII.GetString(arrPayload);

                }

                // On error nothing happens, even though the payload has already been decoded.
                if (!isError)
                {
                    if (payload == n.cor(-184441087))
                    {
                        NorenStores.openLineBookViewModel?.ForceBluHoldUnhold(broadcastParams);
                    }
                    else NorenStores.bluStore.Add_TradeToTable(broadcastParams, n.cor(-184315367));
                }
            });
        }
        /// <summary>
        /// Pop-up trigger broadcast. The open basket book view model is created first, then on
        /// success the trade is added with the same tag as the scroller handler.
        /// </summary>
        public void FHandle_Blu_TriggerPopUpMsg_Broadcast(IExtensible ieBroker, bool isError, byte[] arrPayload, byte[] arr)
        {
            var broadcastParams = ieBroker as OmsProtos.BluBroadcastParams;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (NorenStores.openBluBookViewModel == null) NorenStores.openBluBookViewModel = new OpenBluBookViewModel();

                if (!isError)
                {
                    NorenStores.bluStore.Add_TradeToTable(broadcastParams, n.cor(-184315367));
                }
            });
        }
        /// <summary>
        /// The closure handlers act only on error (the closing call) and only in the start-up status
        /// RECONNECTION_SUCCESS_INIT, each completing its own start-up step (LoginHelper.ProgressDisplay).
        /// This also holds for the Accepted variant.
        /// </summary>
        public void FHandle_BlueParam_ClosureMsg_Action_Denied(IExtensible ieBroker, bool isError, byte[] arrPayload, byte[] arr)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isError == true)
                {
                    if (NorenStores.AppStatus == NorenConstants.AppStatus.RECONNECTION_SUCCESS_INIT)
                    {
                        // Each of the three closure handlers passes its own start-up text to
                        // ProgressDisplay. Outside start-up, an error reply is ignored.
                        NorenStores.loginHelper.ProgressDisplay(n.cor(-184456851));
                    }
                }
            });
        }
        public void FHandle_BlueParam_ClosureMsgRevert_Action_Denied(IExtensible ieBroker, bool isError, byte[] arrPayload, byte[] arr)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isError == true)
                {
                    if (NorenStores.AppStatus == NorenConstants.AppStatus.RECONNECTION_SUCCESS_INIT)
                    {
                        NorenStores.loginHelper.ProgressDisplay(n.cor(-184456841));
                    }
                }
            });
        }
        /// <summary>
        /// Accepted variant with the same shape as the two Denied handlers: only an error reply
        /// during RECONNECTION_SUCCESS_INIT reports progress, here with a third text.
        /// </summary>
        public void FHandle_BlueParam_ClosureMsg_Action_Accepted(IExtensible ieBroker, bool isError, byte[] arrPayload, byte[] arr)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isError == true)
                {
                    if (NorenStores.AppStatus == NorenConstants.AppStatus.RECONNECTION_SUCCESS_INIT)
                    {
                        NorenStores.loginHelper.ProgressDisplay(n.cor(-184456929));
                    }
                }
            });
        }
        /// <summary>
        /// Only an error reply has an effect, re-enabling the create button on the IOI form.
        /// </summary>
        public void FHandle_Blu_CreateTotBasket_Action_Accepted(IExtensible ieBroker, bool isError, byte[] arrPayload, byte[] arr)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isError == true)
                {
                    NorenStores.bluCreateIOIViewModel.EnableCreateBasketBtn = true;
                    return;
                }
            });
        }
        /// <summary>
        /// Reply to a basket creation. On error the create-basket button comes back. On "SUCCESS" a
        /// message made of a prefix and the new basket id is stored with true, false. Any other
        /// status raises a failure notification and stores the reason with true, true.
        /// </summary>
        public void FHandle_Blu_CreateBasket_Action_Accepted(IExtensible ieBroker, bool isError, byte[] arrPayload, byte[] arr)
        {
            var basketAck = ieBroker as OmsProtos.BasketOrderAck;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isError == true)
                {
                    NorenStores.bluCreateBasketViewModel.EnableCreateBasketBtn = true;

                    return;
                }

                if (basketAck.ReqStatus == "SUCCESS")
                {
                    // Example: basket id 42 stores the prefix followed by "42".
                    NorenStores.bluStore.SetQtyPriceForNextOrder(n.cor(-184441038) + basketAck.BasketOrderId.ToString(), true, false);
                }
                else
                {
                    NotifyManager.NotifyFailedLog(basketAck.RejReason, false);
                    NorenStores.bluStore.SetQtyPriceForNextOrder(basketAck.RejReason, true, true);
                }
            });
        }
        /// <summary>
        /// Denied reply to an IOI basket creation. Only non-error replies are examined, with the
        /// same SUCCESS split as basket creation but without the failure notification and with a
        /// different success prefix.
        /// </summary>
        public void FHandle_Blu_CreateTotBasket_Action_Denied(IExtensible ieBroker, bool isError, byte[] arrPayload, byte[] arr)
        {
            var basketAck = ieBroker as OmsProtos.BasketOrderAck;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isError == false)
                {
                    if (basketAck.ReqStatus == "SUCCESS")
                    {
                        NorenStores.bluStore.SetQtyPriceForNextOrder(n.cor(-184441641) + basketAck.BasketOrderId.ToString(), true, false);
                    }
                    else
                    {
                        NorenStores.bluStore.SetQtyPriceForNextOrder(basketAck.RejReason, true, true);
                    }
                }
            });
        }
        /// <summary>
        /// Reply listing IOI orders. On success each reply is passed to the IOI store with the same
        /// tag the broadcast worker uses for IOI items.
        /// </summary>
        public void FHandle_Blu_IoiOrders_Request(IExtensible ieBroker, bool isError, byte[] arrPayload, byte[] arr)
        {
            var broadcastParams = ieBroker as OmsProtos.BluBroadcastParams;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isError) return;

                NorenStores.bluIOIStore.BluBookItemUpdate(broadcastParams, n.cor(-184315813));
            });
        }
        public void FHandle_Blu_ConfigData_Request(IExtensible ieBroker, bool isError, byte[] arrPayload, byte[] arr)
        {
            var configData = ieBroker as OmsProtos.ConfigData;
            Application.Current.Dispatcher.Invoke(() =>
            {
                // An error shows a message only in the start-up status (RECONNECTION_SUCCESS_INIT). Success passes the config
                // to userData.ReadAdditionalConfig.
                if (isError)
                {
                    if (NorenStores.AppStatus == NorenConstants.AppStatus.RECONNECTION_SUCCESS_INIT)
                    {
                        NorenStores.loginHelper.ProgressDisplay(n.cor(-184441717));
                    }
                }
                else
                {
                    // The config message is passed as cast, so another message type reaches
                    // ReadAdditionalConfig as null.
                    NorenStores.userData.ReadAdditionalConfig(configData);
                }
            });
        }
        /// <summary>
        /// Reply to a manual-fill basket create or modify. On error the create button comes back on
        /// whichever manual-fill form exists. A rejected status stores and logs a prefix with the
        /// reason and returns. Any other status stores and logs a second prefix with the basket id.
        /// </summary>
        public void FHandle_Blu_CreateModifyBlueLog_Action_Accepted(IExtensible ieBroker, bool isError, byte[] arrPayload, byte[] arr)
        {
            var basketAck = ieBroker as OmsProtos.BasketOrderAck;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isError == true)
                {
                    if (NorenStores.bluManualFillViewModel != null) NorenStores.bluManualFillViewModel.EnableCreateBasketBtn = true;
                    if (NorenStores.bluAnyManualFillViewModel != null) NorenStores.bluAnyManualFillViewModel.EnableCreateBasketBtn = true;
                    return;
                }

                if (basketAck.ReqStatus == n.cor(-184317295))
                {
                    NorenStores.bluStore.SetQtyPriceForNextOrder(n.cor(-184441707) + basketAck.RejReason, true, true);
                    UFT_Helper.ShowLogMessage(n.cor(-184441707) + basketAck.RejReason, n.cor(-184318622), NorenConstants.LogMsgType.Normal);
                    return;
                }
                // Success stores with true, false, in contrast to the true, true of the rejection
                // above.
                NorenStores.bluStore.SetQtyPriceForNextOrder(n.cor(-184441667) + basketAck.BasketOrderId.ToString(), true, false);
                UFT_Helper.ShowLogMessage(n.cor(-184441667) + basketAck.BasketOrderId.ToString(), n.cor(-184318622), NorenConstants.LogMsgType.Normal);
            });
        }
        /// <summary>
        /// Reply to a line creation from a manual-fill form. On error those forms' buttons come
        /// back. A rejection stores and logs the reason. On success a message joining basket and
        /// line ids with a separator is stored and logged, and a line-owner request is sent.
        /// </summary>
        public void FHandle_Blu_CreateLine_Action_Accepted(IExtensible ieBroker, bool isError, byte[] arrPayload, byte[] arr)
        {
            var basketAck = ieBroker as OmsProtos.BasketOrderAck;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isError == true)
                {
                    if (NorenStores.bluManualFillViewModel != null) NorenStores.bluManualFillViewModel.EnableCreateBasketBtn = true;
                    if (NorenStores.bluAnyManualFillViewModel != null) NorenStores.bluAnyManualFillViewModel.EnableCreateBasketBtn = true;
                    return;
                }

                if (basketAck.ReqStatus == n.cor(-184317295))
                {
                    NorenStores.bluStore.SetQtyPriceForNextOrder(n.cor(-184441750) + basketAck.RejReason, false, true);
                    UFT_Helper.ShowLogMessage(n.cor(-184441750) + basketAck.RejReason, n.cor(-184318622), NorenConstants.LogMsgType.Normal);
                    return;
                }
                NorenStores.bluStore.SetQtyPriceForNextOrder(n.cor(-184441739) + basketAck.BasketOrderId.ToString() + n.cor(-184318481) + basketAck.LineOrderId.ToString(), false, false);
                UFT_Helper.ShowLogMessage(n.cor(-184441739) + basketAck.BasketOrderId.ToString() + n.cor(-184318481) + basketAck.LineOrderId.ToString(), n.cor(-184318622), NorenConstants.LogMsgType.Normal);
                // The reply to this request lands in FHandle_Blu_LineOwnerDetails, which adds the
                // line and its root trade to the tables. That is how the new line reaches the
                // book.
                BluReqBroker.BluGetLineUserDetails(NorenStores.NorenBlu_Handler.FHandle_Blu_LineOwnerDetails, null, null, NorenStores.userData.LoggedInUser);
            });
        }
        /// <summary>
        /// Create-line reply for the create-line form. An error re-enables that form's button. The
        /// success message adds the sub-line id as a third separated field, and the same line-owner
        /// request follows.
        /// </summary>
        public void FHandle_Blu_CreateLine_Action_Accepted1(IExtensible ieBroker, bool isError, byte[] arrPayload, byte[] arr)
        {
            var basketAck = ieBroker as OmsProtos.BasketOrderAck;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isError == true)
                {
                    NorenStores.bluCreateLineViewModel.EnableCreateLineBtn = true;

                    return;
                }

                if (basketAck.ReqStatus == n.cor(-184317295))
                {
                    NorenStores.bluStore.SetQtyPriceForNextOrder(n.cor(-184441819) + basketAck.RejReason, false, true);
                    UFT_Helper.ShowLogMessage(n.cor(-184441819) + basketAck.RejReason, n.cor(-184318622), NorenConstants.LogMsgType.Normal);
                    return;
                }
                // Example: ids 5, 7 and 9 give the prefix, then "5", separator, "7", separator,
                // "9".
                NorenStores.bluStore.SetQtyPriceForNextOrder(n.cor(-184441405) + basketAck.BasketOrderId.ToString() + n.cor(-184318481) + basketAck.LineOrderId.ToString() + n.cor(-184318481) + basketAck.SubLineOrderId.ToString(), false, false);
                UFT_Helper.ShowLogMessage(n.cor(-184441405) + basketAck.BasketOrderId.ToString() + n.cor(-184318481) + basketAck.LineOrderId.ToString() + n.cor(-184318481) + basketAck.SubLineOrderId.ToString(), string.Empty, NorenConstants.LogMsgType.Normal);
                BluReqBroker.BluGetLineUserDetails(NorenStores.NorenBlu_Handler.FHandle_Blu_LineOwnerDetails, null, null, NorenStores.userData.LoggedInUser);
            });
        }
        /// <summary>
        /// Reply to an aggregated-fills action that acts only on error. When the error code in arr
        /// matches the tested code, the payload is read as a basket id and a new aggregated-fills
        /// request is sent, whose reply goes to FHandle_Blu_LineFills_Request. Any other error
        /// shows and logs a warning with the payload.
        /// </summary>
        public void FHandle_Blu_AggregatedFills_Action_Accepted(IExtensible ieBroker, bool isError, byte[] arrPayload, byte[] arr)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                string payload = string.Empty;
                if (isError == true)
                {
                    if (arrPayload is not null)
                    {
                        payload = Encoding.ASCII.GetString(arrPayload);
                    }
                    if (MilaBex.NorenUtils.CheckForErrCode(arr, n.cor(-184315367)))
                    {
                        var fillsRequest = new OmsProtos.BasketOrderParams();
                        // With no payload, the empty string is what GetULongValue receives.
                        fillsRequest.BasketOrderId = UFT_Convertor.GetULongValue(payload);
                        // The timestamp is set on the new message before it is sent.
                        DataValidator.SetTimeStamp(fillsRequest);
                        BluReqBroker.BluGetAggregatedFills(FHandle_Blu_LineFills_Request, fillsRequest);
                        return;
                    }
                    // The warning text uses the decoded payload, or nothing when no payload came.
                    UFT_Helper.ShowMessageBox((Window)null, n.cor(-184441354), n.cor(-184441453) + payload, NorenConstants.IconType.Warning);
                    UFT_Helper.ShowLogMessage(n.cor(-184441453) + payload, n.cor(-184318622), NorenConstants.LogMsgType.Warning);
                }
            });
        }
        /// <summary>
        /// Reply to the aggregated-fills request above. On error a window is opened by name with no
        /// arguments. On success the fills message goes to UpdateAggrFills, and any other message
        /// type is ignored.
        /// </summary>
        public void FHandle_Blu_LineFills_Request(IExtensible ieBroker, bool isError, byte[] arrPayload, byte[] arr)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isError)
                {
                    NorenStores.uft_GCommands.OpenWindow(n.cor(-184441490), null);
                    return;
                }

                var fillsInfo = ieBroker as OmsProtos.BluAggrFillsInfo;
                if (fillsInfo is not null)
                {
                    NorenStores.bluStore.UpdateAggrFills(fillsInfo);
                }
            });
        }
        /// <summary>
        /// Link broadcast. The order book item and the trade's basket link are both updated, with
        /// false as the flag. The unlink handler below passes true.
        /// </summary>
        public void OnBluLinkUpdate(IExtensible ieBroker, string[] arr)
        {
            var linkOrdnum = ieBroker as OmsProtos.BluLinkOrdnum;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (linkOrdnum is not null)
                {
                    // The order book is updated before the trade store, on the UI thread.
                    NorenStores.orderStore.Updatebookitem(linkOrdnum, false);
                    NorenStores.tradeStore.UpdateBasketLink(linkOrdnum, false);
                }
            });
        }
        public void OnBluUnlinkUpdate(IExtensible ieBroker, string[] arr)
        {
            var linkOrdnum = ieBroker as OmsProtos.BluLinkOrdnum;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (linkOrdnum is not null)
                {
                    NorenStores.orderStore.Updatebookitem(linkOrdnum, true);
                    NorenStores.tradeStore.UpdateBasketLink(linkOrdnum, true);
                }
            });
        }
        /// <summary>
        /// Subscribes to algo executor status on the order endpoint. Each AlgoExecutorStatus
        /// published on the topic is delivered to FHandle_Blu_AlgoStatus_Broadcast6.
        /// </summary>
        public void FHandle_SubscribeMsg_AlgoOrders_Action_Accepted()
        {
            string topicFormat = "ALGO_EXEC";
            // The argument array repeats the topic name, followed by the logged-in user's id.
            string[] topicArgs = new string[] { "ALGO_EXEC", NorenStores.userData.LoggedInUser };
            // string.Format with no arguments and no braces in the text returns the text
            // unchanged, so topic is "ALGO_EXEC".
            string topic = string.Format(topicFormat);
            NorenStores.Noren_ApiMain.NorenApi_AddSubscription(topic, NorenStores.Noren_ApiMain.GetOrderEndPoint(),
                topicArgs, new NorenApiSubscription<OmsProtos.AlgoExecutorStatus>(NorenStores.NorenBlu_Handler.FHandle_Blu_AlgoStatus_Broadcast6));
        }
        /// <summary>
        /// Spreads one status message over every basket id it lists. For index i the key starts
        /// with the basket id joined by '|' to the line id at i, and the sub-line id at i is added
        /// when present. The store is updated once per index.
        /// </summary>
        public void FHandle_Blu_AlgoStatus_Broadcast6(IExtensible ieBroker, string[] arr)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                var algoStatus = ieBroker as AlgoExecutorStatus;

                if (algoStatus is null) return;
                // Without basket ids there is no loop to run, so the line and sub-line arrays are
                // not read.
                if (algoStatus.BasketOrderIds is null) return;

                for (int i = 0; i < algoStatus.BasketOrderIds.Length; i++)
                {
                    var statusText = string.Empty;
                    var orderKey = string.Empty;
                    var subLineOrderId = string.Empty;

                    ulong basketOrderId = algoStatus.BasketOrderIds[i];
                    int msgFlag = -1;

                    // Example: BasketOrderIds [5, 6], LineOrderIds [7] and no sub-lines give "5|7"
                    // for i 0 and an empty key for i 1, since the basket id is only written
                    // together with a line id.
                    if (algoStatus.LineOrderIds is not null && algoStatus.LineOrderIds.Length - 1 >= i)
                    {
                        orderKey = basketOrderId.ToString() + "|" + algoStatus.LineOrderIds[i].ToString();
                    }

                    // When the line array is too short but the sub-line array is not, the key
                    // becomes "|" followed by the sub-line id.
                    if (algoStatus.SubLineOrderIds is not null && algoStatus.SubLineOrderIds.Length - 1 >= i)
                    {
                        orderKey = orderKey + "|" + algoStatus.SubLineOrderIds[i].ToString();
                        subLineOrderId = algoStatus.SubLineOrderIds[i].ToString();
                    }

                    // The generated ShouldSerialize methods report whether the field was set. An
                    // unset flag stays -1 and an unset status stays empty.
                    if (algoStatus.ShouldSerializeMsgFlag()) msgFlag = algoStatus.MsgFlag;
                    if (algoStatus.ShouldSerializeAlgoStatus()) statusText = algoStatus.AlgoStatus;

                    // Two status values are blanked before they reach the store.
                    if (statusText == n.cor(-184358700) || statusText == n.cor(-184441600)) statusText = string.Empty;

                    NorenStores.bluStore.UpdatePendingBktParentAlgoDetails(orderKey, statusText, msgFlag, algoStatus, subLineOrderId);

                    // Invoked once per entry, so a message with three basket ids calls StgBluStatusCallback three
                    // times with the same message.
                    if (algoStatus.Pid > 0)
                    {
                        NorenStores.uftActions.StgBluStatusCallback?.Invoke(algoStatus);
                    }
                }
            });
        }
        /// <summary>
        /// Reply to a single algo status request. The key is basket id and line id joined by '|',
        /// with the sub-line id added only when it is above 0. Example: 10, 20, 0 give "10|20" and
        /// 10, 20, 30 give "10|20|30". The store gets no status message object and an empty
        /// sub-line id.
        /// </summary>
        public void FHandle_BlueMsg_AlgoStatus_Action_Accepted(IExtensible ieBroker, bool isError, byte[] arrPayload, byte[] arr)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (!isError)
                {
                    var algoExecutor = ieBroker as OmsProtos.AlgoExecutor;
                    if (algoExecutor is null) return;

                    int msgFlag = -1;
                    string statusText = string.Empty;

                    var orderKey = algoExecutor.BasketOrderId.ToString() + "|" + algoExecutor.LineOrderId.ToString();
                    if (algoExecutor.SubLineOrderId > 0)
                    {
                        orderKey += "|" + algoExecutor.SubLineOrderId.ToString();
                    }

                    if (algoExecutor.ShouldSerializeMsgFlag()) msgFlag = algoExecutor.MsgFlag;
                    if (algoExecutor.ShouldSerializeAlgoStatus()) statusText = algoExecutor.AlgoStatus;

                    NorenStores.bluStore.UpdatePendingBktParentAlgoDetails(orderKey, statusText, msgFlag, (AlgoExecutorStatus)null, string.Empty);
                }
            });
        }
        /// <summary>
        /// Denied reply to an algo status request, acting only on error. The error text between '['
        /// and ']' in arr is extracted, and blank text ends the handler. The payload picks one of
        /// two action words. The message adds the error text unless it equals one compared value,
        /// and is then notified and logged.
        /// </summary>
        public void FHandle_BlueMsg_AlgoStatus_Action_Denied(IExtensible ieBroker, bool isError, byte[] arrPayload, byte[] arr)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isError)
                {
                    var errorMsg = MilaBex.NorenUtils.GetErrorMsg(arr, '[', ']');

                    if (string.IsNullOrWhiteSpace(errorMsg)) return;

                    string notifyMessage = string.Empty;
                    string payload = string.Empty;
                    if (arrPayload is not null)
                    {
                        payload = Encoding.ASCII.GetString(arrPayload);
                    }

                    // Any payload other than the compared value, including none, selects the
                    // second action word.
                    string actionText = payload == n.cor(-184317514) ? n.cor(-184441555) : n.cor(-184441569);
                    if (errorMsg == n.cor(-184477983))
                    {
                        notifyMessage = n.cor(-184441544) + actionText;
                    }
                    else
                    {
                        notifyMessage = n.cor(-184441544) + actionText + n.cor(-184318696) + errorMsg;
                    }

                    NotifyManager.NotifyFailedLog(notifyMessage, false);
                    UFT_Helper.ShowLogMessage(notifyMessage, n.cor(-184312690), NorenConstants.LogMsgType.Normal);
                }

            }); 
        }
        public void FHandle_Blu_Rejection_Action_Accepted(IExtensible ieBroker, bool isError, byte[] arrPayload, byte[] arr)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (!isError)
                {
                    _ = (ieBroker as OmsProtos.BasketOrderAck).ReqStatus;
                }
            });
        }
        /// <summary>
        /// Reply to a basket modification (modify or apply price): the modify reply's own
        /// handling, and a rejected status is also logged and stored with its reason.
        /// </summary>
        public void OnModifyBasketReply(IExtensible ieBroker, bool isError, byte[] arrPayload, byte[] arr)
        {
            FHandle_Blu_ModifyBasket_Action_Accepted(ieBroker, isError, arrPayload, arr);
            // Both run in order. Each Invoke finishes before the next starts, so the modify
            // handling has completed on the UI thread before the rejection is logged. On error
            // only the first has an effect.
            OnBluActionRejected(ieBroker, isError, true);
        }
        /// <summary>
        /// Reply to a sub-line modification, reassignment or cancel: on error the sub-line form's
        /// button comes back; a rejected status is logged and stored with its reason.
        /// </summary>
        public void OnSubLineActionReply(IExtensible ieBroker, bool isError, byte[] arrPayload, byte[] arr)
        {
            FHandle_BlueLine_GEM_Action_Accepted(ieBroker, isError, arrPayload, arr);
        }
        /// <summary>
        /// Reply to a line modification: on error the line form's button comes back; a rejected
        /// status is logged and stored with its reason.
        /// </summary>
        public void OnModifyLineReply(IExtensible ieBroker, bool isError, byte[] arrPayload, byte[] arr)
        {
            FHandle_BlueLine_MakeMultiline_Action_Accepted(ieBroker, isError, arrPayload, arr);
        }
        /// <summary>
        /// Reply to a basket or line reassignment (assigned user changed): a rejected status is
        /// logged and stored with its reason.
        /// </summary>
        public void OnReassignReply(IExtensible ieBroker, bool isError, byte[] arrPayload, byte[] arr)
        {
            OnBluActionRejected(ieBroker, isError, true);
        }
        /// <summary>
        /// Reply to a basket cancel (basket or IOI basket): a rejected status is logged and stored
        /// with its reason.
        /// </summary>
        public void OnCancelBasketReply(IExtensible ieBroker, bool isError, byte[] arrPayload, byte[] arr)
        {
            OnBluActionRejected(ieBroker, isError, true);
        }
        /// <summary>
        /// Shared rejection path. It returns on the receiving thread, without dispatching, on error
        /// or for another message type. A rejected status builds "id reason"; for example, basket
        /// 42 with reason "X" gives "42 X". It is logged as an error and stored with isBasket as
        /// the second argument, which every caller here passes as true.
        /// </summary>
        private void OnBluActionRejected(IExtensible ieBroker, bool isError, bool isBasket)
        {
            var basketAck = ieBroker as OmsProtos.BasketOrderAck;
            if (isError || basketAck is null) return;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (basketAck.ReqStatus == n.cor(-184317295))
                {
                    string errorMessage = basketAck.BasketOrderId + " " + basketAck.RejReason;
                    UFT_Helper.ShowLogMessage(errorMessage, n.cor(-184440962), NorenConstants.LogMsgType.Error);
                    NorenStores.bluStore.SetQtyPriceForNextOrder(errorMessage, isBasket, true);
                }
            });
        }
        /// <summary>
        /// Called at the start of each worker; it sets BroadcastOrdersFinished back to 0.
        /// </summary>
        public static void ResetBroadcastOrdersFinished()
        {
            NorenHandlerData.BroadcastOrdersFinished = 0;
        }
        /// <summary>
        /// Drains BCastOrders on the UI thread. Items with IoiInd go to qxd and the rest to qxa. After
        /// every 100 items it awaits Task.Delay(1), so the dispatcher can handle other work between
        /// batches. The continuation resumes on the UI thread because the dispatcher's context is
        /// captured.
        /// </summary>
        private static async Task BluBroadcastPriWorker_NorenApi1()
        {
            try
            {
                ResetBroadcastOrdersFinished();
                int i = 0;
                // TryDequeue ends the loop only when the queue is empty at that moment. Items
                // added during a Task.Delay are taken by the same loop when it resumes.
                while (NorenHandlerData.BCastOrders.TryDequeue(out var data))
                {
                    // IOI broadcasts go to the IOI store and all others to the basket trade table,
                    // both with the same tag.
                    if (data.IoiInd)
                    {
                        NorenStores.bluIOIStore.BluBookItemUpdate(data, n.cor(-184315813));
                    }
                    else
                        NorenStores.bluStore.Add_TradeToTable(data, n.cor(-184315813));

                    // Example: 250 queued items pause twice, after the 100th and the 200th, and
                    // the last 50 finish without a pause.
                    if (++i == 100)
                    {
                        i = 0;
                        await Task.Delay(1);
                    }
                }
            }
            finally
            {
                // Clearing BroadcastOrdersRunning in finally lets the next enqueue schedule a new worker, even when a
                // handler threw. An item enqueued while the flag was still set is drained by a new worker here.
                Interlocked.Exchange(ref NorenHandlerData.BroadcastOrdersRunning, 0);
                // The second exchange means that if OnBluUpdates already set the flag and
                // scheduled a worker after the reset, no second worker starts.
                if (!NorenHandlerData.BCastOrders.IsEmpty && Interlocked.Exchange(ref NorenHandlerData.BroadcastOrdersRunning, 1) == 0)
                    Application.Current.Dispatcher.BeginInvoke(new Func<Task>(BluBroadcastPriWorker_NorenApi1), DispatcherPriority.Background);
            }
        }
        /// <summary>
        /// Drains Orders the same way. For each item, Add_LineToTable(data, false) runs only for lines owned by
        /// the logged-in user, the book update always runs, and the view refresh is handed to aclv
        /// with 150.
        /// </summary>
        private static async Task PrimaryBluOpenWorker_NorenApi1()
        {
            try
            {
                ResetBroadcastOrdersFinished();
                int i = 0;
                while (NorenHandlerData.Orders.TryDequeue(out var data))
                {
                    // Lines owned by other users skip the line table but still reach the
                    // root-trade update below.
                    if (data.LineOwnerUserId == NorenStores.userData.LoggedInUser)
                    {
                        NorenStores.bluStore.Add_LineToTable(data, false);
                    }
                    NorenStores.bluStore.Add_RootTradeToTable(data, string.Empty, false);
                    // One refresh request is made per item, each with 150, so a burst of lines
                    // asks for as many refreshes as items.
                    UFT_Helper.RunOnStaThreadWhenReady(150, () =>
                    {
                        NorenStores.bluLineUnderlineViewModel?.RefreshUnderlineLines();
                        NorenStores.bluUnderlinesViewModel?.RefreshUnderLines();
                    });

                    // Same batching as the broadcast worker: a yield after every 100 items.
                    if (++i == 100)
                    {
                        i = 0;
                        await Task.Delay(1);
                    }
                }
            }
            finally
            {
                // Clearing OrdersRunning in finally lets the next enqueue schedule a new worker, even when a
                // handler threw. An item enqueued while the flag was still set is drained by a new worker here.
                Interlocked.Exchange(ref NorenHandlerData.OrdersRunning, 0);
                // If a new enqueue already claimed the flag, this exchange returns 1 and no
                // duplicate worker is scheduled.
                if (!NorenHandlerData.Orders.IsEmpty && Interlocked.Exchange(ref NorenHandlerData.OrdersRunning, 1) == 0)
                    Application.Current.Dispatcher.BeginInvoke(new Func<Task>(PrimaryBluOpenWorker_NorenApi1), DispatcherPriority.Background);
            }
        }
    }
}
