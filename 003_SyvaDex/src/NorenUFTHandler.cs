/*
 * Receives server replies and broadcasts and routes each one into NorenStores, the static stores
 * and whichever view models are open. Most handlers move onto the WPF UI thread with
 * Dispatcher.Invoke, cast the protobuf payload, and decode reqID as ASCII to tell which request or
 * tag a reply belongs to. A request reply usually comes as data packets with isResFailed false,
 * then a closing packet with it true. That closing packet logs a count, advances loginHelper's
 * progress display during RECONNECTION_SUCCESS_INIT, or checks subRespon for a success or error
 * code. Order, trade, fill and some feed traffic goes onto batch processors instead, which
 * InitProBatch must create first.
 */
using CozyMQSpace.Core.Utils;
using MilaBex;
using SyreVex;
using OmsProtos;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using SyvaDex.UFT_Stores;
using static MilaBex.NorenConstants;
using SyvaDex.Windows;

namespace SyvaDex
{
    public sealed partial class NorenUFTHandler : NorenApiNotify
    {
        /// <summary>
        /// Batches the packets of the all-user-orders reply from OnOrdGetAllUserOrders and flushes
        /// them into orderStore.UpdateAnOrderList, with OnOrderRecoveryLoaded passed as its second
        /// callback. Like every processor field here, it stays null until InitProBatch runs.
        /// </summary>
        public BatchProcessor<SafBroadcastParams> safOrdBatchProcessor;
        /// <summary>
        /// Receives unsolicited order broadcasts from OnOrderUpdate through BatchTheElseMsg and
        /// flushes them into orderStore.UpdateAnOrderList_RecentOrders. No second callback is
        /// given, and the broadcast handlers that feed the Else processors have no closing packet.
        /// </summary>
        BatchProcessor<SafBroadcastParams> safOrdBatchProcessorElse;

        /// <summary>
        /// Batches the all-user-trades reply from OnOrdGetAllUserTrades into tradeStore.LoadTrades,
        /// with OnTradeRecoveryLoaded as its second callback.
        /// </summary>
        public BatchProcessor<SafBroadcastParams> safTrdBatchProcessor;
        /// <summary>
        /// Trade broadcasts that arrive as SafBroadcastParams through OnFillUpdate are queued here
        /// and flushed into tradeStore.OnTradeUpdates.
        /// </summary>
        BatchProcessor<SafBroadcastParams> safTrdBatchProcessorElse;
        /// <summary>
        /// Fill broadcasts that arrive as FillBroadcastParams through the other OnFillUpdate
        /// overload are queued here and flushed into tradeStore.OnFillUpdates, so the two fill
        /// shapes never share a batch.
        /// </summary>
        BatchProcessor<FillBroadcastParams> safFillBatchProcessorElse;

        /// <summary>
        /// Ticks from OnTLFeedUpdate are already deserialized into Scripdetails when they get here,
        /// and they flush into ScripsStore.UpdateFeeds on a timer rather than by batch.
        /// </summary>
        BatchProcessor<Scripdetails> tlFeedBatchProcessorElse;
        /// <summary>
        /// Ticks from OnFeedUpdate flush on a timer into FeedScripWatcher.UpdateFeedScrips. Depth
        /// updates from OnTLDepthUpdate do not pass through here; they go to DepthScripWatcher
        /// directly.
        /// </summary>
        BatchProcessor<Scripdetails> tlDepthBatchProcessorElse;

        /// <summary>
        /// Creates no batch processors. InitProBatch has to be called separately, before the API
        /// starts delivering replies or broadcasts, because the batched handlers use the processor
        /// fields without a null check.
        /// </summary>
        public NorenUFTHandler()
        {

        }

        /// <summary>
        /// Builds all seven batch processors and binds each one to the store method that receives
        /// its flushed items. A second call replaces the fields with new processors, and items
        /// still queued in the old ones are no longer reachable through these fields.
        /// </summary>
        public void InitProBatch()
        {
            // The arguments are the flush target, an optional second callback, the flush mode and
            // the flush size. The five order, trade and fill processors use FlushMode.Batch, the
            // two feed processors use FlushMode.OnTimer, and all seven use FlushSize.Normal.
            safOrdBatchProcessor = new BatchProcessor<SafBroadcastParams>(NorenStores.orderStore.UpdateAnOrderList, OnOrderRecoveryLoaded, FlushMode.Batch, FlushSize.Normal);
            safOrdBatchProcessorElse = new BatchProcessor<SafBroadcastParams>(NorenStores.orderStore.UpdateAnOrderList_RecentOrders, null, FlushMode.Batch, FlushSize.Normal);
            safTrdBatchProcessor = new BatchProcessor<SafBroadcastParams>(NorenStores.tradeStore.LoadTrades, OnTradeRecoveryLoaded, FlushMode.Batch, FlushSize.Normal);
            safTrdBatchProcessorElse = new BatchProcessor<SafBroadcastParams>(NorenStores.tradeStore.OnTradeUpdates, null, FlushMode.Batch, FlushSize.Normal);
            safFillBatchProcessorElse = new BatchProcessor<FillBroadcastParams>(NorenStores.tradeStore.OnFillUpdates, null, FlushMode.Batch, FlushSize.Normal);
            tlFeedBatchProcessorElse = new BatchProcessor<Scripdetails>(ScripsStore.UpdateFeeds, null, FlushMode.OnTimer, FlushSize.Normal);
            tlDepthBatchProcessorElse = new BatchProcessor<Scripdetails>(FeedScripWatcher.UpdateFeedScrips, null, FlushMode.OnTimer, FlushSize.Normal);
        }

        /// <summary>
        /// Handles the login reply. A status of STATUS_OK moves the app into
        /// RECONNECTION_SUCCESS_INIT, and the steps that later call loginHelper.ProgressDisplay
        /// only act while the app is in that state. Non-OK statuses are sorted into
        /// already-logged-in, bad credentials, inactive account, and a generic error.
        /// </summary>
        public override void OnLoginResponse(LoginResponse loginRsp, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            // Dispatcher.Invoke blocks the calling thread until the lambda has run on the UI
            // thread. Every branch needs that thread, because each one touches login windows,
            // pages or message boxes.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // When isResFailed is set, loginRsp is not read at all. Control drops to the end,
                // where the loader is hidden and the login page is reset, and no message is shown.
                if (!isResFailed)
                {
                    if (loginRsp.ReqStatus == STATUS_OK)
                    {
                        // The status is set before OnlineDataLoaded is called, so code reached
                        // from OnlineDataLoaded already sees RECONNECTION_SUCCESS_INIT.
                        NorenStores.SetAppStatus(AppStatus.RECONNECTION_SUCCESS_INIT);

                        UFT_Helper.ShowLogMessage("Login success at " + UFT_Convertor.GetDateAndTimeFromUnixTime(loginRsp.NorenTimeStamp, string.Empty) + " successfully", string.Empty, LogMsgType.NONE);
                        // The first ENTIRE_MSG line names the app title when one is set. It falls
                        // back to the user id only when AppTitle is null, empty or whitespace.
                        if (!string.IsNullOrWhiteSpace(NorenStores.loginWindowViewModel.AppTitle))
                        {
                            UFT_Helper.ShowLogMessage(string.Format("User of " + NorenStores.loginWindowViewModel.AppTitle + " is logged in"), string.Empty, LogMsgType.ENTIRE_MSG);
                        }
                        else
                        {
                            UFT_Helper.ShowLogMessage(string.Format("User id " + loginRsp.UserId + " is logged in"), string.Empty, LogMsgType.ENTIRE_MSG);
                        }
                        UFT_Helper.ShowLogMessage($"SyvaDexAdmin {NorenStores.loginWindowViewModel.versionNum}_{NorenStores.APP_REL_DATE}", string.Empty, LogMsgType.NONE);

                        // The generated ShouldSerializeMsg tells whether Msg was set, and with the
                        // empty test a server message is shown only when it has text. The loader
                        // is hidden before the warning box, and the login then still goes on to
                        // OnlineDataLoaded.
                        if (loginRsp.ShouldSerializeMsg() && !string.IsNullOrEmpty(loginRsp.Msg))
                        {
                            NorenStores.NorenWindows.loginWindow.HideLoaderCtrl();

                            UFT_Helper.ShowMessageBox(null, ResourceConstants.Alert, loginRsp.Msg, MsgBoxButtons.OK, IconType.WARNING, true, string.Empty);
                        }

                        // OnlineDataLoaded receives the whole reply. The return keeps the success
                        // path out of the failure handling below.
                        NorenStores.NorenWindows.loginWindow.OnlineDataLoaded(loginRsp);
                        return;
                    }

                    // From here on, ReqStatus holds a failure text, and the loader is hidden once,
                    // ahead of every failure branch.
                    NorenStores.NorenWindows.loginWindow.HideLoaderCtrl();

                    // The two already-logged-in statuses are not treated as a failed attempt. The
                    // user id is saved as the last user and as login state, the failure counter is
                    // left alone, and the login page is not reset.
                    if (loginRsp.ReqStatus == ResourceConstants.OmsLoginAlreadyLoggedIn || loginRsp.ReqStatus == ResourceConstants.OmsLoginNotLoggedOutFromSecOms)
                    {
                        NorenStores.settingsStore.SetValue(UFTConstants.strLastUser, loginRsp.UserId, string.Empty);
                        UFT_Helper.RunOnStaThreadWhenReady(350, () =>
                        {
                            UFT_Helper.ShowMessageBox(App.MainWindow, ResourceConstants.OmsLoginAlreadyLoggedIn, "Please login again", IconType.EXCLAMATION);
                        });
                        NorenStores.NorenWindows.loginWindow.SaveLoginState(loginRsp.UserId);
                        return;
                    }
                    // ReqStatus is upper-cased before Contains, so the credential-failure constant
                    // is found anywhere in the status text whatever the server's letter case, as
                    // long as the constant itself is upper case. Such a failure raises the
                    // per-user failed-login count and, like the branch above, leaves the login
                    // page as it is.
                    if (loginRsp.ReqStatus.ToUpper().Contains(ResourceConstants.OmsLoginValidateUidPwdFailed))
                    {
                        UFT_Helper.RunOnStaThreadWhenReady(500, () =>
                        {
                            UFT_Helper.ShowMessageBox(App.MainWindow, "Login Failed", loginRsp.ReqStatus + ". Please check your user id and password", IconType.WARNING);
                        });

                        NorenStores.NorenWindows.loginWindow.IncrementLoginFailed(loginRsp.UserId);
                        return;
                    }
                    // The four inactive-account statuses do not get their own box. ReqStatus is
                    // overwritten with a session message built from loginPage.LoginOrUpdate and
                    // then falls through, so the generic error box and log line below show the
                    // replaced text.
                    if (loginRsp.ReqStatus == ResourceConstants.OmsLoginYourUserclientCodeInActive || loginRsp.ReqStatus == ResourceConstants.OmsLoginYourEntityCodeInActive || loginRsp.ReqStatus == ResourceConstants.OmsLoginYourUserClientIsInActive || loginRsp.ReqStatus == ResourceConstants.OmsLoginYourUserEntityCodeInActive)
                    {
                        loginRsp.ReqStatus = "Sorry Your Session has been " + NorenStores.NorenWindows.loginPage.LoginOrUpdate;
                    }
                    // This generic failure path is also reached by the inactive-account case. It
                    // resets the page, shows the status as an error owned by the main window, logs
                    // it, and resets the login progress.
                    NorenStores.NorenWindows.loginPage.ResetLogin();
                    UFT_Helper.ShowMessageBox(App.MainWindow, "Login", loginRsp.ReqStatus, IconType.ERROR);
                    UFT_Helper.ShowLogMessage("Login failed: " + loginRsp.ReqStatus, string.Empty, LogMsgType.ERROR);
                    UFT_Helper.UFT_ResetLoginProgress();
                    return;
                }
                NorenStores.NorenWindows.loginWindow.HideLoaderCtrl();
                NorenStores.NorenWindows.loginPage.ResetLogin();
            });
        }

        /// <summary>
        /// Handles a login reply pushed as a broadcast rather than sent as the answer to this
        /// client's own request. The login window and its loader are hidden and the page is reset
        /// first. The packet is then fed to OnLoginResponse as a successful reply, and the nested
        /// Dispatcher.Invoke there runs inline because this code is already on the dispatcher
        /// thread.
        /// </summary>
        internal void OnLoginBroadcast(IExtensible proto, string[] src)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Any payload that is not a LoginResponse is dropped without logging.
                LoginResponse loginRsp = proto as LoginResponse;
                if (loginRsp == null)
                {
                    return;
                }
                NorenStores.NorenWindows.loginWindow.Hide();
                NorenStores.NorenWindows.loginWindow.HideLoaderCtrl();
                NorenStores.NorenWindows.loginPage.ResetLogin();
                OnLoginResponse(loginRsp, false, null, null);
            });
        }

        /// <summary>
        /// Stores a RedParam reply, acting on data packets only. The closing packet with
        /// isResFailed set is ignored, so no progress or error is reported for this request. The
        /// reqID, decoded as ASCII, goes to UpdateRedParam as the request tag, or null when no
        /// reqID was sent. This path passes true as the flag, where OnGetLimits passes false.
        /// </summary>
        public void OnGetRedParam(IExtensible proto, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                RedParam redParam = proto as RedParam;
                if (!isResFailed)
                {
                    string reqString = null;
                    if (reqID != null)
                    {
                        reqString = Encoding.ASCII.GetString(reqID);
                    }
                    NorenStores.RedParamStore.UpdateRedParam(redParam, true, reqString);
                }
            });
        }

        /// <summary>
        /// Handles a Limits reply, and the ASCII reqID tag decides what is done with it. The tag is
        /// decoded before the branch because the closing packet needs it too.
        /// </summary>
        public void OnGetLimits(IExtensible proto, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                string reqString = null;
                if (reqID != null)
                {
                    reqString = Encoding.ASCII.GetString(reqID);
                }
                if (isResFailed)
                {
                    // On the closing packet, only a LIMITS_RESET request matters, and only while
                    // the set-limits window is open; its view model then resets its limits. Any
                    // other closing packet is ignored, and no error code is checked.
                    if (reqString == UFTConstants.LIMITS_RESET && NorenStores.NorenWindows.redSetLimitsWindow != null)
                    {
                        NorenStores.NorenWindows.redSetLimitsWindow.viewModel.ResetLimits();
                        return;
                    }
                }
                else
                {
                    Limits limits = proto as Limits;
                    if (limits == null)
                    {
                        return;
                    }
                    // The Limits payload is loaded into a fresh RedParamItem. Its redParam is what
                    // the store receives, and the item itself goes to the window.
                    RedParamItem item = new RedParamItem();
                    item?.LoadLimits(limits);
                    UFT_Helper.ShowLogMessage("Limits received for " + limits.EntityId, string.Empty, LogMsgType.FAST_LOG);
                    // LIMITS_VIEW and LIMITS_RESET results are shown but not written to
                    // RedParamStore; any other tag, including a missing reqID, updates the store
                    // first. Example: a reply tagged LIMITS_VIEW only reaches
                    // InvokeWindow_RedSetLimits, while an untagged reply is stored and then shown.
                    if (reqString != UFTConstants.LIMITS_VIEW && reqString != UFTConstants.LIMITS_RESET)
                    {
                        NorenStores.RedParamStore.UpdateRedParam(item.redParam, false, reqString);
                    }
                    // Every Limits data packet reaches the set-limits window code, and the tag is
                    // passed along with it.
                    UFT_Invoker.InvokeWindow_RedSetLimits(item, reqString);
                }
            });
        }

        /// <summary>
        /// Loads the limit-profile list. Data packets replace the stored profiles through
        /// SetProfiles. The closing packet logs how many profiles are held, advances the login
        /// progress only during RECONNECTION_SUCCESS_INIT, and passes subRespon to CheckForErrCode.
        /// </summary>
        public void OnUpdateMsgReceived(IExtensible proto, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isResFailed)
                {
                    if (NorenStores.redProfilesStore.Profiles() != null)
                    {
                        UFT_Helper.ShowLogMessage("Limit Profile Received - " + NorenStores.redProfilesStore.Profiles().Count.ToString(), string.Empty, LogMsgType.FAST_LOG);
                    }
                    if (NorenStores.AppStatus == AppStatus.RECONNECTION_SUCCESS_INIT)
                    {
                        NorenStores.loginHelper.ProgressDisplay(n.cor(-184456733));
                    }
                    MilaBex.NorenUtils.CheckForErrCode(subRespon, "");
                    return;
                }
                // A payload that is not a RedProfileList reaches SetProfiles as null.
                NorenStores.redProfilesStore.SetProfiles(proto as RedProfileList);
            });
        }

        /// <summary>
        /// Has the same reply shape as OnUpdateMsgReceived, for the limit-rule list. Data packets
        /// go to redRulesStore.SetRules, and the closing packet logs, advances the initial-load
        /// progress and checks subRespon. Unlike the profile handler, its log line carries no
        /// count.
        /// </summary>
        public void OnUpdateRuleMsgReceived(IExtensible proto, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isResFailed)
                {
                    UFT_Helper.ShowLogMessage("Limit-Rule Profile Received", string.Empty, LogMsgType.FAST_LOG);
                    if (NorenStores.AppStatus == AppStatus.RECONNECTION_SUCCESS_INIT)
                    {
                        NorenStores.loginHelper.ProgressDisplay(n.cor(-184456824));
                    }
                    MilaBex.NorenUtils.CheckForErrCode(subRespon, "");
                    return;
                }
                NorenStores.redRulesStore.SetRules(proto as RedRuleList);
            });
        }

        /// <summary>
        /// Collects holdings. Each data packet is added to the holdings view model when that model
        /// exists. The closing packet logs the count and then serves at most one popup that is
        /// waiting for holdings.
        /// </summary>
        public override void OnGetHoldingsResponse(HoldingInfoParam holdingInfoParam, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isResFailed)
                {
                    // Without a holdings view model and list, the closing packet does nothing at
                    // all, including for a waiting popup.
                    if (NorenStores.redHoldingsViewModel?.HoldingsList != null)
                    {
                        string ExchName = string.Empty;
                        if (reqID != null)
                        {
                            ExchName = Encoding.ASCII.GetString(reqID);
                        }
                        // The count is logged only when reqID carried text, and the decoded text
                        // fills the name slot of the log line.
                        if (!string.IsNullOrEmpty(ExchName))
                        {
                            UFT_Helper.ShowLogMessage("User id " + ExchName + " is " + NorenStores.redHoldingsViewModel.HoldingsList.Count.ToString(), string.Empty, LogMsgType.FAST_LOG);
                        }

                        // mktWatchPopUp is checked before gtnewPopUp. Each popup is cleared right
                        // after GetHoldings, so a later holdings reply does not call it again.
                        // When both are set, only mktWatchPopUp is served now and gtnewPopUp waits
                        // for the next closing packet.
                        if (NorenStores.redHoldingsViewModel != null && NorenStores.redHoldingsViewModel.mktWatchPopUp != null)
                        {
                            NorenStores.redHoldingsViewModel.mktWatchPopUp.GetHoldings();
                            NorenStores.redHoldingsViewModel.mktWatchPopUp = null;
                            return;
                        }
                        if (NorenStores.redHoldingsViewModel != null && NorenStores.redHoldingsViewModel.gtnewPopUp != null)
                        {
                            NorenStores.redHoldingsViewModel.gtnewPopUp.GetHoldings();
                            NorenStores.redHoldingsViewModel.gtnewPopUp = null;
                            return;
                        }
                    }
                }
                else
                {
                    NorenStores.redHoldingsViewModel?.AddHolding(holdingInfoParam);
                }
            });
        }

        /// <summary>
        /// Loads bracket and cover orders without batching. Each data packet goes straight to
        /// orderStore.UpdateOrder on the UI thread. The closing packet logs completion and asks the
        /// order book view, when it is open, to refresh.
        /// </summary>
        public void OnOrdGetAllUserBracketAndCover(IExtensible proto, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                SafBroadcastParams bracketBookResponse = proto as SafBroadcastParams;
                if (isResFailed)
                {
                    UFT_Helper.ShowLogMessage("Bracket and cover orders completed", string.Empty, LogMsgType.FAST_LOG);
                    NorenStores.orderBookViewModel?.OrderBookRefreshBtn();
                    return;
                }
                NorenStores.orderStore.UpdateOrder(bracketBookResponse, true);
            });
        }

        /// <summary>
        /// Runs on the callback thread with no dispatcher hop, because the batch processor does the
        /// UI marshalling itself. The final packet calls EndOfResponse, which triggers
        /// OrdersStore.Updateorderresponse.
        /// </summary>
        public void OnOrdGetAllUserOrders(IExtensible proto, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            // The end marker and every data packet both carry reqID into the processor.
            if (isResFailed)
            {
                safOrdBatchProcessor.EndOfResponse(reqID);
                return;
            }
            // A payload that is not SafBroadcastParams is handed over as null.
            safOrdBatchProcessor.BatchTheResponse(proto as SafBroadcastParams, reqID);
        }

        /// <summary>
        /// Loads OFS orders. Each data packet raises reconHelper.ResponseCount and goes into
        /// OFSOrderStore.UpdateBracketGridSrc. The closing packet logs the count held in
        /// OFSOrdersStore.OrdersList and refreshes the OFS orders.
        /// </summary>
        public override void OnOFSOrderRecovery(SafBroadcastParams orderBroadcastData, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isResFailed)
                {
                    UFT_Helper.ShowLogMessage("OFS orders received - " + OFSOrdersStore.OrdersList.Count.ToString(), string.Empty, LogMsgType.FAST_LOG);
                    // The same value is reported in two ways. During the first load after login it
                    // advances the progress display, and during a reconnection update it is
                    // removed from reconHelper's pending sub-statuses. In any other state neither
                    // is touched, but the refresh below still runs.
                    if (NorenStores.AppStatus == AppStatus.RECONNECTION_SUCCESS_INIT)
                    {
                        NorenStores.loginHelper.ProgressDisplay(n.cor(-184455517));
                    }
                    else if (NorenStores.AppStatus == AppStatus.RECONNECTION_SUCCESS_UPDATE)
                    {
                        NorenStores.reconHelper.RemoveSubStatus(n.cor(-184455517));
                    }
                    OFSOrdersStore.RefreshOfsOrders();
                    return;
                }
                NorenStores.reconHelper.ResponseCount++;
                NorenStores.OFSOrderStore.UpdateBracketGridSrc(orderBroadcastData, false);
            });
        }

        /// <summary>
        /// Trade counterpart of OnOrdGetAllUserOrders, also without a dispatcher hop. Data packets
        /// are batched by safTrdBatchProcessor into tradeStore.LoadTrades, and the closing packet
        /// ends the batch with EndOfResponse.
        /// </summary>
        public void OnOrdGetAllUserTrades(IExtensible proto, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            if (isResFailed)
            {
                safTrdBatchProcessor.EndOfResponse(reqID);
                return;
            }
            safTrdBatchProcessor.BatchTheResponse(proto as SafBroadcastParams, reqID);
        }

        /// <summary>
        /// Logs an order acknowledgement. A failed reply is dropped without a message, and a
        /// request tagged PLACE_ORDER_SILENT is placed without any log line. Every other
        /// acknowledgement goes to LogOrderAck.
        /// </summary>
        public override void OnPlaceOrderResponse(OrderAck orderAck, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isResFailed)
                {
                    return;
                }
                if (reqID != null && Encoding.ASCII.GetString(reqID) == UFTConstants.PLACE_ORDER_SILENT)
                {
                    return;
                }
                UFT_Helper.LogOrderAck(orderAck);
            });
        }

        /// <summary>
        /// Loads the users assigned to the current account. Data packets go to
        /// AssignedStore.SetAssignedUser with true. The closing packet logs the count and, during
        /// the initial load only, advances the progress display under a label chosen by role.
        /// </summary>
        public void OnOrdGetAssignedUsers(IExtensible proto, bool isResponseFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isResponseFailed)
                {
                    if (NorenStores.AssignedStore.GetAssignedUsers() != null)
                    {
                        UFT_Helper.ShowLogMessage("Assigned users received - " + NorenStores.AssignedStore.GetAssignedUsers().Count.ToString(), string.Empty, LogMsgType.FAST_LOG);
                    }
                    if (NorenStores.AppStatus == AppStatus.RECONNECTION_SUCCESS_INIT)
                    {
                        // The label is Assigned Clients only for a role name containing MASTER
                        // whose privilege is neither ROLE_INVESTOR nor ROLE_DEALER. Example: a
                        // role name containing MASTER with privilege ROLE_DEALER still reports
                        // Assigned Users.
                        if (NorenStores.userData.UserRoleName.Contains("MASTER") && NorenStores.userData.UserPrivilege != UserPrev.ROLE_INVESTOR && NorenStores.userData.UserPrivilege != UserPrev.ROLE_DEALER)
                        {
                            NorenStores.loginHelper.ProgressDisplay("Assigned Clients");
                            return;
                        }
                        NorenStores.loginHelper.ProgressDisplay("Assigned Users");
                        return;
                    }
                }
                else
                {
                    NorenStores.AssignedStore.SetAssignedUser(proto as EntityList, true);
                }
            });
        }

        /// <summary>
        /// Makes the same store calls as OnOrdGetAssignedUsers, except that its closing packet
        /// always reports the Assigned Users label, whatever the role.
        /// </summary>
        internal void OnClientGetAssignedUsers(IExtensible proto, bool isResponseFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isResponseFailed)
                {
                    if (NorenStores.AssignedStore.GetAssignedUsers() != null)
                    {
                        UFT_Helper.ShowLogMessage("Assigned users received - " + NorenStores.AssignedStore.GetAssignedUsers().Count.ToString(), string.Empty, LogMsgType.FAST_LOG);
                    }
                    if (NorenStores.AppStatus == AppStatus.RECONNECTION_SUCCESS_INIT)
                    {
                        NorenStores.loginHelper.ProgressDisplay("Assigned Users");
                        return;
                    }
                }
                else
                {
                    NorenStores.AssignedStore.SetAssignedUser(proto as EntityList, true);
                }
            });
        }

        /// <summary>
        /// Loads the assigned entities into userData. Data packets go through ReadUserList. The
        /// closing packet logs the size of get_UserList and then advances the progress display,
        /// during the initial load only.
        /// </summary>
        public override void OnGetAssignedUserResponse(EntityList entityList, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isResFailed)
                {
                    if (NorenStores.userData.get_UserList() != null)
                    {
                        UFT_Helper.ShowLogMessage("Assigned entities received - " + NorenStores.userData.get_UserList().Count.ToString(), string.Empty, LogMsgType.FAST_LOG);
                    }
                    if (NorenStores.AppStatus == AppStatus.RECONNECTION_SUCCESS_INIT)
                    {
                        NorenStores.loginHelper.ProgressDisplay("Assigned Entities");
                        return;
                    }
                }
                else
                {
                    NorenStores.userData.ReadUserList(entityList);
                }
            });
        }

        /// <summary>
        /// Loads assigned exchanges and products. Each data packet goes to
        /// ExchProd_Data.PopulateProdInfo. On the closing packet, userData's exchange and product
        /// lists are cleared, and the progress display advances during the initial load.
        /// </summary>
        public void OnUsrGetAssignedProducts(IExtensible proto, bool isResponseFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isResponseFailed)
                {
                    UFT_Helper.ShowLogMessage("Assigned exchanges received", string.Empty, LogMsgType.FAST_LOG);
                    // The clearing runs on every closing packet, after all PopulateProdInfo calls
                    // of this reply, and before and regardless of the AppStatus check.
                    NorenStores.userData.ClearExchanges();
                    NorenStores.userData.ClearProducts();
                    if (NorenStores.AppStatus == AppStatus.RECONNECTION_SUCCESS_INIT)
                    {
                        NorenStores.loginHelper.ProgressDisplay(n.cor(-184457171));
                        return;
                    }
                }
                else
                {
                    ExchProd_Data.PopulateProdInfo(proto as ProductInfo);
                }
            });
        }

        /// <summary>
        /// Stores scrip-master records one at a time: each Scripdetails packet updates ScripsStore
        /// first and then FeedScripWatcher. Packets that arrive while the app is closing are
        /// dropped, as are closing packets and payloads that are not Scripdetails.
        /// </summary>
        public void OnGetScripMaster(IExtensible proto, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (UFT_Exit.closing)
                {
                    return;
                }
                if (isResFailed)
                {
                    return;
                }

                Scripdetails scripDetails = proto as Scripdetails;

                if (scripDetails == null)
                {
                    return;
                }

                string ExchName = string.Empty;
                if (reqID != null)
                {
                    ExchName = Encoding.ASCII.GetString(reqID);
                }

                ScripsStore.UpdateScrip(scripDetails);

                FeedScripWatcher.UpdateScrips(scripDetails);
            });
        }

        /// <summary>
        /// Depth counterpart of OnGetScripMaster with the same drops. A Scripdetails packet goes
        /// only to DepthScripWatcher.ProcessDepth and does not touch ScripsStore.
        /// </summary>
        public void OnGetScripMasterUpdate(IExtensible proto, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (UFT_Exit.closing)
                {
                    return;
                }
                if (isResFailed)
                {
                    return;
                }

                Scripdetails scripDetails = proto as Scripdetails;
                if (scripDetails == null)
                {
                    return;
                }

                DepthScripWatcher.ProcessDepth(scripDetails);
            });
        }

        /// <summary>
        /// Applies scrip updates one packet at a time and rebuilds ScripsStore's indexes once, on
        /// the closing packet, after every UpdateScrip of this reply. BuildScripIndexes runs before
        /// the error check, so it runs even when subRespon reports an error.
        /// </summary>
        public void OnGetScripUpdates(IExtensible proto, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isResFailed)
                {
                    ScripsStore.BuildScripIndexes();
                    MilaBex.NorenUtils.CheckForErrCode(subRespon, "");
                    return;
                }
                ScripsStore.UpdateScrip(proto as Scripdetails);
            });
        }

        /// <summary>
        /// Handles one exchange of the full scrip download. Data packets update ScripsStore. The
        /// closing packet marks the exchange as downloaded, saves the scrip cache and starts the
        /// next exchange. The call uses DispatcherPriority.Send, the highest dispatcher priority,
        /// so these packets run ahead of lower-priority work already queued on the UI thread.
        /// </summary>
        public void OnGetAllScripMaster(IExtensible proto, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isResFailed)
                {
                    _ = Encoding.ASCII.GetString(reqID);
                    // The bookkeeping needs the exchange that LoginWindowViewModel marks as
                    // downloading. Without one, the cache is still saved and the next exchange is
                    // still started.
                    if (LoginWindowViewModel.DownloadingExchange != null)
                    {
                        LoginWindowViewModel.DownloadingExchange.IsDownloaded = true;
                        // The stored count is the running LoginPrefPage.DownloadCount, and it is
                        // logged against the number selected for download. Example: with 1200
                        // saved and 1500 selected, the line reads Total Instruments saved 1200 /
                        // 1500.
                        LoginWindowViewModel.DownloadingExchange.Count = LoginPrefPage.DownloadCount;

                        UFT_Helper.ShowLogMessage("Exchange " + LoginWindowViewModel.DownloadingExchange.ExchName + " - Total Instruments saved " + LoginWindowViewModel.DownloadingExchange.Count.ToString() + " / " + LoginPrefPage.SelectedExchangeDownloadCount.ToString(), string.Empty, LogMsgType.ENTIRE_MSG);

                        // Download info is written only for a positive count. An exchange that
                        // delivered no instruments is marked downloaded on the view model but gets
                        // no entry in ScripsStore's download info.
                        if (LoginPrefPage.DownloadCount > 0)
                        {
                            ScripsStore.SetExchDwnldInfo(LoginWindowViewModel.DownloadingExchange.ExchName, LoginPrefPage.DownloadCount, true);
                        }
                    }
                    ScripsStore.SaveScripCache();
                    MilaBex.NorenUtils.CheckForErrCode(subRespon, "");
                    // The next exchange's download starts only now, so the downloads run one after another.
                    NorenStores.loginHelper.LoadNextExchangeScrips();
                    return;
                }
                ScripsStore.UpdateScrip(proto as Scripdetails);
            }, DispatcherPriority.Send);
        }

        /// <summary>
        /// Handles the auth-key reply used by the password flows. Only a UserAuthKeyResponse
        /// payload is handled, so a closing packet with another payload type does nothing, not even
        /// the error check.
        /// </summary>
        public void OnRqUserAuthKey(IExtensible userResponse, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (!(userResponse is UserAuthKeyResponse rqUserAuthKeyResponse))
                {
                    return;
                }

                if (!isResFailed)
                {
                    // Success is a substring test for STATUS_OK inside ReqStatus. This is looser
                    // than the exact Ok match that OnResetUser and OnRqChangePwd use.
                    if (rqUserAuthKeyResponse.ReqStatus.Contains(STATUS_OK))
                    {
                        UFT_Helper.RunOnStaThreadWhenReady(250, () =>
                        {
                            UFT_Helper.ShowMessageBox(null, ResourceConstants.Success, rqUserAuthKeyResponse.ReqStatus, IconType.INFORMATION);
                        });

                        // reqID tells where the request came from. Without one, the login window's
                        // change-password flow is closed and the login page is shown again. With
                        // one, the separate change-password window is closed after
                        // ResetCloseOnCmd.
                        if (reqID == null)
                        {
                            NorenStores.loginWindowViewModel.OnLoginChangePwdClickEvents();
                            NorenStores.NorenWindows.loginPage.ResetLogin();
                            NorenStores.NorenWindows.loginWindow.frameMain.Navigate(NorenStores.NorenWindows.loginPage);
                            return;
                        }
                        NorenStores.NorenWindows.changePasswordWin.ResetCloseOnCmd();
                        NorenStores.NorenWindows.changePasswordWin.Close();
                        return;
                    }
                    // A status that does not contain STATUS_OK is shown as the error text.
                    UFT_Helper.ShowMessageBox(null, ResourceConstants.Error, rqUserAuthKeyResponse.ReqStatus, MsgBoxButtons.OK, IconType.EXCLAMATION, true, string.Empty);
                    return;
                }
                MilaBex.NorenUtils.CheckForErrCode(subRespon, "");
            });
        }

        /// <summary>
        /// Handles the reply to a password reset, where only the exact status Ok counts as success.
        /// reqID must then hold the user name as ASCII. That name becomes the remembered last user
        /// before the forgot-password inputs are cleared and the login page is shown.
        /// </summary>
        public void OnResetUser(IExtensible userResponse, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (!(userResponse is UserAuthKeyResponse rqUserAuthKeyResponse))
                {
                    return;
                }

                if (!isResFailed)
                {
                    if (rqUserAuthKeyResponse.ReqStatus == "Ok")
                    {
                        string userName = Encoding.ASCII.GetString(reqID);
                        NorenStores.settingsStore.SetValue(UFTConstants.strLastUser, userName, string.Empty);
                        UFT_Helper.RunOnStaThreadWhenReady(250, () =>
                        {
                            UFT_Helper.ShowMessageBox(null, ResourceConstants.Alert, "Password reset successfully. Please login with the new password", IconType.INFORMATION);
                        });
                        NorenStores.NorenWindows.forgotPasswordPage.ClearInputs();
                        NorenStores.NorenWindows.loginPage.ResetLogin();
                        NorenStores.NorenWindows.loginWindow.frameMain.Navigate(NorenStores.NorenWindows.loginPage);
                        return;
                    }
                    // Any other status is shown as an error, and the forgot-password page is left
                    // as it is.
                    UFT_Helper.ShowMessageBox(null, ResourceConstants.Error, rqUserAuthKeyResponse.ReqStatus, MsgBoxButtons.OK, IconType.EXCLAMATION, true, string.Empty);
                    return;
                }
                MilaBex.NorenUtils.CheckForErrCode(subRespon, "");
            });
        }

        /// <summary>
        /// Handles the reply to a change-password request from the reset page. Success handling
        /// matches OnResetUser, except that the reset page's fields are cleared. A packet with
        /// isResFailed set falls through with no action, not even CheckForErrCode.
        /// </summary>
        public void OnRqChangePwd(IExtensible userResponse, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (!(userResponse is UserAuthKeyResponse rqUserAuthKeyResponse))
                {
                    return;
                }

                if (!isResFailed)
                {
                    if (rqUserAuthKeyResponse.ReqStatus == "Ok")
                    {
                        string userName = Encoding.ASCII.GetString(reqID);
                        NorenStores.settingsStore.SetValue(UFTConstants.strLastUser, userName, string.Empty);
                        UFT_Helper.RunOnStaThreadWhenReady(250, () =>
                        {
                            UFT_Helper.ShowMessageBox(null, ResourceConstants.Alert, "Password changed successfully. Please login again", IconType.INFORMATION);
                        });
                        NorenStores.NorenWindows.passWordResetPage.ClearFields();
                        NorenStores.NorenWindows.loginPage.ResetLogin();
                        NorenStores.NorenWindows.loginWindow.frameMain.Navigate(NorenStores.NorenWindows.loginPage);
                        return;
                    }
                    UFT_Helper.ShowMessageBox(null, ResourceConstants.Error, rqUserAuthKeyResponse.ReqStatus, MsgBoxButtons.OK, IconType.EXCLAMATION, true, string.Empty);
                }
            });
        }

        /// <summary>
        /// Handles the reply to a set-password request. Success is an upper-cased substring test
        /// against REQ_USER_AUTH_RESP_SUCCESS. On success the login page is reset and shown, and no
        /// user name is saved. As in OnRqChangePwd, packets with isResFailed set do nothing.
        /// </summary>
        public void OnRqSetPwd(IExtensible userResponse, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (!(userResponse is UserAuthKeyResponse rqUserAuthKeyResponse))
                {
                    return;
                }

                if (!isResFailed)
                {
                    if (rqUserAuthKeyResponse.ReqStatus.ToUpper().Contains(REQ_USER_AUTH_RESP_SUCCESS))
                    {
                        UFT_Helper.RunOnStaThreadWhenReady(250, () =>
                        {
                            UFT_Helper.ShowMessageBox(null, ResourceConstants.Alert, UserInterfaceConstants.LogIn, IconType.INFORMATION);
                        });

                        NorenStores.NorenWindows.loginPage.ResetLogin();
                        NorenStores.NorenWindows.loginWindow.frameMain.Navigate(NorenStores.NorenWindows.loginPage);
                        return;
                    }
                    UFT_Helper.ShowMessageBox(null, ResourceConstants.Error, rqUserAuthKeyResponse.ReqStatus, MsgBoxButtons.OK, IconType.EXCLAMATION, true, string.Empty);
                }
            });
        }

        /// <summary>
        /// Handles the reply to a password change made while logged in. On an exact Ok, the
        /// change-password popup is closed before the success box, and both the box and the log
        /// line name the logged-in user. On any other status, the open change-password window's
        /// cache is cleared and the status is shown as an error.
        /// </summary>
        public void OnChangeUserPwd(IExtensible userResponse, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (!(userResponse is UserAuthKeyResponse rqUserAuthKeyResponse))
                {
                    return;
                }

                if (!isResFailed)
                {
                    if (rqUserAuthKeyResponse.ReqStatus == "Ok")
                    {
                        UFT_Helper.UFT_CloseChangePwdPopup();
                        UFT_Helper.ShowMessageBox(App.MainWindow, ResourceConstants.Success, "Password changed successfully for " + NorenStores.userData.LoggedInUser, IconType.INFORMATION);
                        UFT_Helper.ShowLogMessage("Password changed successfully for " + NorenStores.userData.LoggedInUser, string.Empty, LogMsgType.ENTIRE_MSG);
                        return;
                    }
                    NorenStores.NorenWindows.changePasswordWin?.ClearCache();
                    UFT_Helper.ShowMessageBox(App.MainWindow, ResourceConstants.Error, rqUserAuthKeyResponse.ReqStatus, IconType.ERROR);
                    return;
                }
                MilaBex.NorenUtils.CheckForErrCode(subRespon, "");
            });
        }

        /// <summary>
        /// Only the failure packet acts, with a generic alert. The payload, reqID and subRespon are
        /// not read.
        /// </summary>
        public void OnSendRequestFailedAlert(IExtensible proto, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isResFailed)
                {
                    UFT_Helper.ShowMessageBox(null, ResourceConstants.Alert, "Unable to process the request", IconType.WARNING);
                }
            });
        }

        /// <summary>
        /// Handles a group membership reply. On success, reqID must name the entity kind as ASCII:
        /// USER replaces the user group keys and CLIENT replaces the client group keys with the
        /// returned Keys. Any other tag is ignored. On failure the payload is not read, and the log
        /// line comes before CheckForErrCode.
        /// </summary>
        public void OnAddToGroup(IExtensible proto, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                KeyFields keyFields = proto as KeyFields;
                if (isResFailed)
                {
                    UFT_Helper.ShowLogMessage("Failed to add to group", string.Empty, LogMsgType.NONE);
                    MilaBex.NorenUtils.CheckForErrCode(subRespon, "");
                    return;
                }
                string reqTransaction = Encoding.ASCII.GetString(reqID);
                if (reqTransaction == "USER")
                {
                    NorenStores.userData.UpdateUserGroupKeys(keyFields.Keys);
                    return;
                }
                if (reqTransaction == "CLIENT")
                {
                    NorenStores.userData.UpdateClientGroupKeys(keyFields.Keys);
                }
            });
        }

        /// <summary>
        /// Routes by the USER or CLIENT tag exactly as OnAddToGroup does. The returned Keys replace
        /// the stored set just as after an add, and only the failure log text differs.
        /// </summary>
        public void OnRemoveFromGroup(IExtensible proto, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                KeyFields keyFields = proto as KeyFields;
                if (isResFailed)
                {
                    UFT_Helper.ShowLogMessage("Failed to remove from group", string.Empty, LogMsgType.NONE);
                    MilaBex.NorenUtils.CheckForErrCode(subRespon, "");
                    return;
                }
                string reqTransaction = Encoding.ASCII.GetString(reqID);
                if (reqTransaction == "USER")
                {
                    NorenStores.userData.UpdateUserGroupKeys(keyFields.Keys);
                    return;
                }
                if (reqTransaction == "CLIENT")
                {
                    NorenStores.userData.UpdateClientGroupKeys(keyFields.Keys);
                }
            });
        }

        /// <summary>
        /// Uses the same USER or CLIENT routing again, for a group update.
        /// </summary>
        public void OnUpdateGroup(IExtensible proto, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                KeyFields keyFields = proto as KeyFields;
                if (isResFailed)
                {
                    UFT_Helper.ShowLogMessage("Failed to update group", string.Empty, LogMsgType.NONE);
                    MilaBex.NorenUtils.CheckForErrCode(subRespon, "");
                    return;
                }
                string reqTransaction = Encoding.ASCII.GetString(reqID);
                if (reqTransaction == "USER")
                {
                    NorenStores.userData.UpdateUserGroupKeys(keyFields.Keys);
                    return;
                }
                if (reqTransaction == "CLIENT")
                {
                    NorenStores.userData.UpdateClientGroupKeys(keyFields.Keys);
                }
            });
        }

        /// <summary>
        /// Loads the role names into the role manager when it is open. A payload that is not
        /// KeyFields returns before anything else, so a failure packet without one skips
        /// CheckForErrCode.
        /// </summary>
        public void OnGetRoles(IExtensible proto, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                KeyFields keyFields = proto as KeyFields;
                if (keyFields == null)
                {
                    return;
                }
                if (!isResFailed)
                {
                    NorenStores.roleManagerViewModel?.LoadRoleView(keyFields.Keys);
                    return;
                }
                MilaBex.NorenUtils.CheckForErrCode(subRespon, "");
            });
        }

        /// <summary>
        /// Receives the data for one role, and the ASCII reqID tag decides whose role it is.
        /// </summary>
        public void OnGetRoleData(IExtensible proto, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                RoleData roleData = proto as RoleData;
                // The RoleData check comes first, so both success and failure packets need a
                // RoleData payload to be handled at all.
                if (roleData == null)
                {
                    return;
                }
                if (!isResFailed)
                {
                    string roleName = string.Empty;
                    if (reqID != null)
                    {
                        roleName = Encoding.ASCII.GetString(reqID);
                    }
                    // A missing or empty tag drops the packet.
                    if (string.IsNullOrEmpty(roleName))
                    {
                        return;
                    }
                    // The role-info tag of LoginHelper.PerformLogin is reserved for the current
                    // user's own role. Any other tag is taken as the name of the role being edited.
                    if (roleName == n.cor(-184457122))
                    {
                        NorenStores.userData.GetRolePrev(roleData);
                        return;
                    }
                    // For a role being edited, the role manager, when open, gets the data under
                    // that role's name. The log line is written even when no role manager exists.
                    NorenStores.roleManagerViewModel?.UpdateRoleWindow(roleName, roleData);
                    UFT_Helper.ShowLogMessage("Role data received for " + roleName, string.Empty, LogMsgType.NONE);
                    return;
                }
                // On the failure path, the own-role tag still applies the payload through
                // GetRolePrev before the error code is checked. Any other non-empty tag only
                // checks the error, and an empty tag skips even that.
                string reqString = string.Empty;
                if (reqID != null)
                {
                    reqString = Encoding.ASCII.GetString(reqID);
                }
                if (string.IsNullOrEmpty(reqString))
                {
                    return;
                }
                if (reqString == n.cor(-184457122))
                {
                    NorenStores.userData.GetRolePrev(roleData);
                }
                MilaBex.NorenUtils.CheckForErrCode(subRespon, "");
            });
        }

        /// <summary>
        /// Rebuilds the list of user ids from the returned keys and refreshes the entity views.
        /// </summary>
        public void OnGetUsersList(IExtensible proto, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                KeyFields keyFields = proto as KeyFields;
                if (keyFields == null)
                {
                    return;
                }
                if (!isResFailed)
                {
                    if (keyFields.Keys != null)
                    {
                        // AssignedStore's user id list is cleared first, but entityStore is not.
                        // Users it already held stay there, and AddUser is called again for each
                        // returned key.
                        NorenStores.AssignedStore.GetUserIds().Clear();
                        foreach (string key in keyFields.Keys)
                        {
                            // Blank, whitespace-only and repeated keys are skipped. Example: the
                            // keys A, empty, A, B add A and B once each.
                            if (!string.IsNullOrEmpty(key) && !string.IsNullOrWhiteSpace(key) && !NorenStores.AssignedStore.GetUserIds().Contains(key))
                            {
                                NorenStores.entityStore.AddUser(key);
                                NorenStores.AssignedStore.GetUserIds().Add(key);
                            }
                        }
                        // After the loop the user entities are refreshed. The entity manager, when
                        // open, then refreshes its users and clients.
                        NorenStores.entityStore.RefreshEntities(EntityType.USER);
                        if (NorenStores.entityManagerViewModel != null)
                        {
                            NorenStores.entityManagerViewModel.RefreshUsers();
                        }
                        if (NorenStores.entityManagerViewModel != null)
                        {
                            NorenStores.entityManagerViewModel.RefreshUsers();
                        }
                        if (NorenStores.entityManagerViewModel != null)
                        {
                            NorenStores.entityManagerViewModel.RefreshClients();
                            return;
                        }
                    }
                }
                else
                {
                    // The closing packet carries the outcome in subRespon. A success code logs
                    // that the list was saved, and anything else goes to CheckForErrCode.
                    if (MilaBex.NorenUtils.IsSuccesCode(subRespon))
                    {
                        UFT_Helper.ShowLogMessage("User list saved successfully", string.Empty, LogMsgType.NONE);
                        return;
                    }
                    MilaBex.NorenUtils.CheckForErrCode(subRespon, "");
                }
            });
        }

        /// <summary>
        /// Rebuilds the assigned client id list from an EntityList. The payload must be an
        /// EntityList on both paths, or the packet is dropped.
        /// </summary>
        public void OnGetClientsIdList(IExtensible proto, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                EntityList entityList = proto as EntityList;
                if (entityList == null)
                {
                    return;
                }
                if (!isResFailed)
                {
                    if (entityList.Entities != null)
                    {
                        NorenStores.entityStore.LogStep("Client list update started");
                        // The list is cleared before update mode starts, so the clear itself is
                        // not part of the locked update.
                        NorenStores.AssignedStore.GetClientIds().Clear();
                        // If update mode was already on at entry, BeginUpdate is skipped but
                        // EndUpdate still runs at the end. This method therefore also ends that
                        // earlier update.
                        if (!NorenStores.AssignedStore.GetClientIds().IsLockUpdate)
                        {
                            NorenStores.AssignedStore.GetClientIds().BeginUpdate();
                        }
                        foreach (EntityListItem item in entityList.Entities)
                        {
                            // Items need a non-null, non-empty Id. Unlike OnGetUsersList, this
                            // loop does not filter repeated ids.
                            if (item != null && !string.IsNullOrEmpty(item.Id))
                            {
                                NorenStores.entityStore.AddClient(item.Id);
                                NorenStores.AssignedStore.GetClientIds().Add(item.Id);
                            }
                        }
                        if (NorenStores.AssignedStore.GetClientIds().IsLockUpdate)
                        {
                            NorenStores.AssignedStore.GetClientIds().EndUpdate();
                        }
                        NorenStores.entityStore.LogStep("Client list update completed");
                        NorenStores.entityStore.RefreshEntities(EntityType.CLIENT);
                        return;
                    }
                }
                else
                {
                    if (MilaBex.NorenUtils.IsSuccesCode(subRespon))
                    {
                        string message = "Client list saved successfully - Total Clients - ";
                        var clientIds = NorenStores.AssignedStore.GetClientIds();
                        // The count comes from the rebuilt client id list and is printed empty if
                        // that list is null.
                        UFT_Helper.ShowLogMessage(message + clientIds?.Count, string.Empty, LogMsgType.NONE);
                        return;
                    }
                    MilaBex.NorenUtils.CheckForErrCode(subRespon, "");
                }
            });
        }

        /// <summary>
        /// Stores assigned keys under the name that reqID carries, after dropping blank and
        /// repeated keys into a new list. reqID must be present on both paths, because it names the
        /// owner of the keys and appears in the log line.
        /// </summary>
        public void OnGetAssignedKeys(IExtensible proto, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                KeyFields keyFields = proto as KeyFields;
                if (keyFields == null)
                {
                    return;
                }
                if (!isResFailed)
                {
                    if (keyFields.Keys != null)
                    {
                        List<string> keys = new List<string>();
                        foreach (string key in keyFields.Keys)
                        {
                            if (!string.IsNullOrEmpty(key) && !string.IsNullOrWhiteSpace(key) && !keys.Contains(key))
                            {
                                keys.Add(key);
                            }
                        }
                        string reqString = Encoding.ASCII.GetString(reqID);
                        NorenStores.AssignedStore.SetAssignedKeys(reqString, keys);
                        return;
                    }
                }
                else
                {
                    if (MilaBex.NorenUtils.IsSuccesCode(subRespon))
                    {
                        string reqString = Encoding.ASCII.GetString(reqID);
                        UFT_Helper.ShowLogMessage("Assigned list saved successfully for " + reqString, string.Empty, LogMsgType.NONE);
                        return;
                    }
                    MilaBex.NorenUtils.CheckForErrCode(subRespon, "");
                }
            });
        }

        /// <summary>
        /// Handles a user save, acting on the closing packet only, where subRespon decides the
        /// outcome. On a success code, the ASCII reqID picks the message for ADD, MODIFY or RESET.
        /// Any other tag instead refreshes user details in the entity manager, when it is open, and
        /// none of the message paths refresh. A non-success code goes to CheckForErrCode.
        /// </summary>
        public void OnUserSaveResponse(IExtensible proto, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isResFailed)
                {
                    if (MilaBex.NorenUtils.IsSuccesCode(subRespon))
                    {
                        string reqString = Encoding.ASCII.GetString(reqID);
                        if (reqString == "ADD")
                        {
                            UFT_Helper.ShowMessageBox(null, ResourceConstants.Success, "User added successfully", IconType.INFORMATION);
                            UFT_Helper.ShowLogMessage("User added successfully", string.Empty, LogMsgType.NONE);
                            return;
                        }
                        if (reqString == "MODIFY")
                        {
                            UFT_Helper.ShowMessageBox(null, ResourceConstants.Success, "User modified successfully", IconType.INFORMATION);
                            UFT_Helper.ShowLogMessage("User modified successfully", string.Empty, LogMsgType.NONE);
                            return;
                        }
                        if (reqString == "RESET")
                        {
                            UFT_Helper.ShowMessageBox(null, ResourceConstants.Success, "User reset successfully", IconType.INFORMATION);
                            UFT_Helper.ShowLogMessage("User reset successfully", string.Empty, LogMsgType.NONE);
                            return;
                        }
                        if (NorenStores.entityManagerViewModel != null)
                        {
                            NorenStores.entityManagerViewModel.RefreshUserDetails();
                            return;
                        }
                    }
                    else
                    {
                        MilaBex.NorenUtils.CheckForErrCode(subRespon, "");
                    }
                }
            });
        }

        /// <summary>
        /// Handles a user deletion on the closing packet. A success code removes the account named
        /// by reqID from the entity manager and confirms it, but only while the entity manager is
        /// open. With it closed, nothing is shown.
        /// </summary>
        public void OnDeleteUser(IExtensible proto, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isResFailed)
                {
                    if (MilaBex.NorenUtils.IsSuccesCode(subRespon))
                    {
                        if (NorenStores.entityManagerViewModel != null)
                        {
                            string userId = Encoding.ASCII.GetString(reqID);
                            NorenStores.entityManagerViewModel.DeleteAccount(userId);
                            UFT_Helper.ShowMessageBox(null, ResourceConstants.Alert, "User deleted successfully - " + userId, IconType.WARNING);
                            UFT_Helper.ShowLogMessage("User deleted successfully - " + userId, string.Empty, LogMsgType.NONE);
                            return;
                        }
                    }
                    else
                    {
                        MilaBex.NorenUtils.CheckForErrCode(subRespon, "");
                    }
                }
            });
        }

        /// <summary>
        /// Client counterpart of OnUserSaveResponse. An ADD tag shows the user-added message, and
        /// any other tag refreshes client details in the entity manager, when it is open.
        /// </summary>
        public void OnClientSaveResponse(IExtensible proto, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isResFailed)
                {
                    if (MilaBex.NorenUtils.IsSuccesCode(subRespon))
                    {
                        if (Encoding.ASCII.GetString(reqID) == "ADD")
                        {
                            UFT_Helper.ShowMessageBox(null, ResourceConstants.Success, "User added successfully", IconType.INFORMATION);
                            UFT_Helper.ShowLogMessage("User added successfully", string.Empty, LogMsgType.NONE);
                            return;
                        }
                        if (NorenStores.entityManagerViewModel != null)
                        {
                            NorenStores.entityManagerViewModel.RefreshClientDetails();
                            return;
                        }
                    }
                    else
                    {
                        MilaBex.NorenUtils.CheckForErrCode(subRespon, "");
                    }
                }
            });
        }

        /// <summary>
        /// Works like OnDeleteUser but is worded for an investor. It is the callback passed to
        /// SendDeleteInvestor in OnRqLoginDetails.
        /// </summary>
        public void OnDeleteInvestor(IExtensible proto, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isResFailed)
                {
                    if (MilaBex.NorenUtils.IsSuccesCode(subRespon))
                    {
                        if (NorenStores.entityManagerViewModel != null)
                        {
                            string userId = Encoding.ASCII.GetString(reqID);
                            NorenStores.entityManagerViewModel.DeleteAccount(userId);
                            UFT_Helper.ShowMessageBox(null, ResourceConstants.Alert, "Investor deleted successfully - " + userId, IconType.WARNING);
                            UFT_Helper.ShowLogMessage("Investor deleted successfully - " + userId, string.Empty, LogMsgType.NONE);
                            return;
                        }
                    }
                    else
                    {
                        MilaBex.NorenUtils.CheckForErrCode(subRespon, "");
                    }
                }
            });
        }

        /// <summary>
        /// Acts on a user-details reply according to the ASCII reqID tag: it adds the user to the
        /// list, confirms a delete, or opens a details window.
        /// </summary>
        public void OnRqLoginDetails(IExtensible userResponse, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (!isResFailed)
                {
                    string ResponStr = string.Empty;
                    // The UserDetails are read by deserializing subRespon, not from the
                    // userResponse argument.
                    UserDetails userResponse1 = UFT_Convertor.ProtoDeSerializer<UserDetails>(subRespon, true);
                    if (reqID != null)
                    {
                        ResponStr = Encoding.ASCII.GetString(reqID);
                    }

                    // USER_ADD adds the user to the entity manager's source, but only while the
                    // manager is open and the details decoded. Otherwise nothing happens.
                    if (ResponStr == DataConstants.USER_ADD)
                    {
                        if (NorenStores.entityManagerViewModel != null && userResponse1 != null)
                        {
                            UFT_Invoker.AddUserToSource(userResponse1, false);
                            return;
                        }
                    }
                    else if (NorenStores.entityManagerViewModel != null && userResponse1 != null)
                    {
                        if (ResponStr == DataConstants.USER_DELETE)
                        {
                            // A UserPrivilege of 5 takes the investor path, where the confirmation
                            // popup offers an unchecked option to delete the investor account as
                            // well. A result of 1 means Yes. With the option checked,
                            // SendDeleteInvestor is sent with OnDeleteInvestor as its callback;
                            // otherwise SendDeleteUser is sent with OnDeleteUser. Any other answer
                            // sends nothing.
                            if (userResponse1.UserPrivilege == 5u)
                            {
                                int result = -1;
                                UFT_Popup popup = new UFT_Popup();
                                popup.SetCheckOption("Delete the investor account as well", false);
                                string messageString = string.Format("Do you want to delete user {0} permanently?", userResponse1.UserId);
                                popup.ShowMessage(null, "Confirmation", messageString, ref result, MsgBoxButtons.YESNO, IconType.QUESTION, false, string.Empty);
                                if (result == 1)
                                {
                                    if (popup.GetCheckOption())
                                    {
                                        ReqBroker.SendDeleteInvestor(OnDeleteInvestor, userResponse1.UserId);
                                        return;
                                    }
                                    ReqBroker.SendDeleteUser(OnDeleteUser, userResponse1.UserId);
                                    return;
                                }
                            }
                            else
                            {
                                // Other privileges get a plain Yes/No box, and only a return value
                                // of 1 sends the delete.
                                string messageString = string.Format("Do you want to delete user {0} permanently?", userResponse1.UserId);
                                if (UFT_Helper.ShowMessageBox(null, "Confirmation", messageString, MsgBoxButtons.YESNO, IconType.QUESTION, false, string.Empty) == 1)
                                {
                                    ReqBroker.SendDeleteUser(OnDeleteUser, userResponse1.UserId);
                                    return;
                                }
                            }
                        }
                        else
                        {
                            // Any tag other than USER_ADD and USER_DELETE opens a details window.
                            // The Edit tag passes true and every other tag passes false, and
                            // privilege 5 again selects the investor window.
                            if (ResponStr == UserInterfaceConstants.Edit)
                            {
                                if (userResponse1.UserPrivilege == 5u)
                                {
                                    UFT_Invoker.InvokeWindow_Investor_Details(userResponse1, true);
                                    return;
                                }
                                UFT_Invoker.InvokeWindow_UserDetails(userResponse1, true);
                                return;
                            }
                            if (userResponse1.UserPrivilege == 5u)
                            {
                                UFT_Invoker.InvokeWindow_Investor_Details(userResponse1, false);
                                return;
                            }
                            UFT_Invoker.InvokeWindow_UserDetails(userResponse1, false);
                            return;
                        }
                    }
                }
                else if (MilaBex.NorenUtils.IsSuccesCode(subRespon))
                {
                    // On the closing packet, only a success code is logged; an error code is not
                    // reported here.
                    UFT_Helper.ShowLogMessage("Sucessfully completed", string.Empty, LogMsgType.NONE);
                }
            });
        }

        /// <summary>
        /// Handles a client-details reply by its reqID tag. The cast happens before the dispatcher
        /// hop. reqID must be present on both paths because it is decoded without a check.
        /// </summary>
        public void OnRqClientDetails(IExtensible userResponse, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            ClientDetails clientDetailsPacket = userResponse as ClientDetails;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (!isResFailed)
                {
                    // Data packets are used only while the entity manager is open.
                    if (NorenStores.entityManagerViewModel != null)
                    {
                        string ResponStr = Encoding.ASCII.GetString(reqID);
                        // ClientAdd adds the client to the manager's source, and ClientEdit or
                        // ClientModify refresh the client list with it. Any other tag opens the
                        // account-details window, with the flag set to true only for the Edit tag.
                        if (ResponStr == ResourceConstants.ClientAdd)
                        {
                            if (NorenStores.entityManagerViewModel != null)
                            {
                                NorenStores.entityManagerViewModel.AddLoginUserToSource(clientDetailsPacket);
                                return;
                            }
                        }
                        else if (ResponStr == ResourceConstants.ClientEdit || ResponStr == ResourceConstants.ClientModify)
                        {
                            if (NorenStores.entityManagerViewModel != null)
                            {
                                NorenStores.entityManagerViewModel.RefreshClientsList(clientDetailsPacket);
                                return;
                            }
                        }
                        else
                        {
                            if (ResponStr == UserInterfaceConstants.Edit)
                            {
                                UFT_Invoker.InvokeWindow_Account_Details(clientDetailsPacket, true);
                                return;
                            }
                            UFT_Invoker.InvokeWindow_Account_Details(clientDetailsPacket, false);
                            return;
                        }
                    }
                }
                else
                {
                    string ResponStr = Encoding.ASCII.GetString(reqID);
                    // Bulk edits and modifies are counted. Each closing packet with one of these
                    // tags raises ResponseCount, and when that reaches RequestCount,
                    // OnClientsUpdated fires with true for edit and false for modify. Example:
                    // with RequestCount at 3, the third edit closing packet fires
                    // OnClientsUpdated(true).
                    if (ResponStr == ResourceConstants.ClientEdit && NorenStores.entityManagerViewModel != null)
                    {
                        NorenStores.entityManagerViewModel.ResponseCount++;
                        if (NorenStores.entityManagerViewModel.RequestCount == NorenStores.entityManagerViewModel.ResponseCount)
                        {
                            NorenStores.entityManagerViewModel.OnClientsUpdated(true);
                        }
                    }
                    if (ResponStr == ResourceConstants.ClientModify && NorenStores.entityManagerViewModel != null)
                    {
                        NorenStores.entityManagerViewModel.ResponseCount++;
                        if (NorenStores.entityManagerViewModel.RequestCount == NorenStores.entityManagerViewModel.ResponseCount)
                        {
                            NorenStores.entityManagerViewModel.OnClientsUpdated(false);
                        }
                    }
                    // A success code is then logged for every tag.
                    if (MilaBex.NorenUtils.IsSuccesCode(subRespon))
                    {
                        UFT_Helper.ShowLogMessage("Successfully completed", string.Empty, LogMsgType.NONE);
                    }
                }
            });
        }

        /// <summary>
        /// Routes an order-margin reply. reqString is declared outside the dispatcher call but is
        /// only set and read inside it.
        /// </summary>
        public void OnGetOrderMargin(IExtensible proto, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            string reqString = string.Empty;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (reqID != null)
                {
                    reqString = Encoding.ASCII.GetString(reqID);
                }
                OrderMarginAck marginAck = proto as OrderMarginAck;
                // A payload that is not an OrderMarginAck returns first, so a failure packet
                // without one is neither logged nor checked.
                if (marginAck == null)
                {
                    return;
                }
                if (!isResFailed)
                {
                    // Tagged replies belong to a trigger-order alert and go, with their tag, to
                    // the trigger order report view model. Untagged replies go to the order entry
                    // window's view model when it is open.
                    if (!string.IsNullOrEmpty(reqString))
                    {
                        NorenStores.triggerOrderReportViewModel?.rcvdMarginForAlert(marginAck, reqString);
                        return;
                    }
                    if (NorenStores.orderEntryWindowViewModel != null)
                    {
                        NorenStores.orderEntryWindowViewModel.OnMarginResponse(marginAck);
                        return;
                    }
                }
                else
                {
                    UFT_Helper.ShowLogMessage("Failed to get order margin", string.Empty, LogMsgType.NONE);
                    MilaBex.NorenUtils.CheckForErrCode(subRespon, "");
                }
            });
        }

        /// <summary>
        /// The four list handlers differ only in the request they answer. Each passes the
        /// EntityList, or null for any other payload, to ShowEntityListResponse on the UI thread.
        /// </summary>
        public void OnGetClientsList(IExtensible userResponse, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                EntityList entityList = userResponse as EntityList;
                ShowEntityListResponse(entityList, isResFailed, subRespon);
            });
        }

        public void OnGetAdminUserList(IExtensible userResponse, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                EntityList entityList = userResponse as EntityList;
                ShowEntityListResponse(entityList, isResFailed, subRespon);
            });
        }

        /// <summary>
        /// Here, as in OnGetInvestorList, the cast runs before the dispatcher call; since it only
        /// reads the payload, the result is the same as casting inside.
        /// </summary>
        public void OnGetDealerList(IExtensible userResponse, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            EntityList entityList = userResponse as EntityList;
            Application.Current.Dispatcher.Invoke(() =>
            {
                ShowEntityListResponse(entityList, isResFailed, subRespon);
            });
        }

        public void OnGetInvestorList(IExtensible userResponse, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            EntityList entityList = userResponse as EntityList;
            Application.Current.Dispatcher.Invoke(() =>
            {
                ShowEntityListResponse(entityList, isResFailed, subRespon);
            });
        }

        /// <summary>
        /// Shared result handling for entity list searches. Data packets go to the entity manager's
        /// SearchResult when the manager is open. The closing packet logs the list size on a
        /// success code and otherwise reports the error text read from subRespon.
        /// </summary>
        private static void ShowEntityListResponse(EntityList entityList, bool isResFailed, byte[] subRespon)
        {
            if (!isResFailed)
            {
                if (NorenStores.entityManagerViewModel != null)
                {
                    NorenStores.entityManagerViewModel.SearchResult(entityList);
                }
                return;
            }
            if (MilaBex.NorenUtils.IsSuccesCode(subRespon))
            {
                if (NorenStores.entityManagerViewModel?.EntityItemsList != null)
                {
                    UFT_Helper.ShowLogMessage("Total User/Client In List - " + NorenStores.entityManagerViewModel.EntityItemsList.Count.ToString(), string.Empty, LogMsgType.NONE);
                }
                return;
            }
            // One rejection text is replaced by its own social-login message. Every other error
            // text is shown in an error box and logged unchanged.
            if (MilaBex.NorenUtils.GetErrorMsg(subRespon, '"', '"') == "Login Rejected - Unknown Broker Client For Given User Id")
            {
                UFT_Helper.ShowMessageBox(null, ResourceConstants.Alert, "Your Social Login ID is not registered with us. Please Contact Support", IconType.WARNING);
                UFT_Helper.ShowLogMessage("Social Login ID is not registered with us. Please Contact Support", string.Empty, LogMsgType.NONE);
                return;
            }
            UFT_Helper.ShowMessageBox(null, ResourceConstants.Error, MilaBex.NorenUtils.GetErrorMsg(subRespon, '"', '"'), IconType.ERROR);
            UFT_Helper.ShowLogMessage(MilaBex.NorenUtils.GetErrorMsg(subRespon, '"', '"'), string.Empty, LogMsgType.NONE);
        }

        /// <summary>
        /// Applies one settings record. reqID must name the setting, and a reply without it is
        /// dropped on both paths.
        /// </summary>
        public void OnUpdateSettings(IExtensible proto, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (reqID == null)
                {
                    return;
                }
                string reqString = Encoding.ASCII.GetString(reqID);
                if (!isResFailed)
                {
                    if (proto == null)
                    {
                        return;
                    }
                    // Data packets with a ConfigData payload are dispatched by tag: the first
                    // matching tag wins and unknown tags are ignored. Several tags share a loader.
                    // DEFAULT_SYMBOLS, FEEDSETTINGS, BS_COLOR and NewScriptsSettings all use
                    // KeepUserSetting, and ApiSettings and SenderCompIdSettings both use
                    // ApiSettings.
                    if (proto is ConfigData confData)
                    {
                        if (reqString == PreferenceConstants.DEFAULT_SYMBOLS)
                        {
                            NorenStores.userData.KeepUserSetting(confData);
                        }
                        else if (reqString == PreferenceConstants.ORDER_GRID_SETTINGS)
                        {
                            NorenStores.userData.OrderGridSettings(confData);
                        }
                        else if (reqString == PreferenceConstants.INDIVIDUAL_COLOR)
                        {
                            NorenStores.userData.IndividualColorSettings(confData);
                        }
                        else if (reqString == UFTConstants.FEEDSETTINGS)
                        {
                            NorenStores.userData.KeepUserSetting(confData);
                        }
                        else if (reqString == PreferenceConstants.BS_COLOR)
                        {
                            NorenStores.userData.KeepUserSetting(confData);
                        }
                        else if (reqString == PreferenceConstants.PLACEORDSETTINGS)
                        {
                            NorenStores.userData.PlaceOrderSettings(confData);
                        }
                        else if (reqString == PreferenceConstants.NewScriptsSettings)
                        {
                            NorenStores.userData.KeepUserSetting(confData);
                        }
                        else if (reqString == PreferenceConstants.GENERALSETTINGS)
                        {
                            NorenStores.userData.GeneralSettings(confData);
                        }
                        else if (reqString == PreferenceConstants.UFTMultiSessionSpecialFilter)
                        {
                            NorenStores.userData.SpecialFilterSettings(confData);
                        }
                        else if (reqString == PreferenceConstants.UiDefaultTheme)
                        {
                            NorenStores.userData.UiDefaultThemeSettings(confData);
                        }
                        else if (reqString == PreferenceConstants.GENERAL_SETTINGS_SHUT_ALERTS)
                        {
                            NorenStores.userData.LoadGeneralSettingsShutAlerts(confData);
                        }
                        else if (reqString == PreferenceConstants.UserTheme)
                        {
                            NorenStores.userData.UserThemeSettings(confData);
                        }
                        else if (reqString == PreferenceConstants.WindowSettings)
                        {
                            NorenStores.userData.WindowSettings(confData);
                        }
                        else if (reqString == PreferenceConstants.HideToolBarWindows)
                        {
                            NorenStores.userData.HideToolBarWindows(confData);
                        }
                        else if (reqString == PreferenceConstants.DefaultWatchListTabsPageCategory)
                        {
                            NorenStores.userData.DefaultWatchListTabsPageCategoryHandle(confData);
                        }
                        else if (reqString == PreferenceConstants.AccessTypeSettings)
                        {
                            NorenStores.userData.AccessTypeSettings(confData);
                        }
                        else if (reqString == PreferenceConstants.StrategyColorSettings)
                        {
                            NorenStores.userData.StategySettings(confData);
                        }
                        else if (reqString == PreferenceConstants.GoogleSheetSettings)
                        {
                            NorenStores.userData.GoogleSheetsApiDetails(confData);
                        }
                        else if (reqString == PreferenceConstants.ApiSettings)
                        {
                            NorenStores.userData.ApiSettings(confData);
                        }
                        else if (reqString == PreferenceConstants.SenderCompIdSettings)
                        {
                            NorenStores.userData.ApiSettings(confData);
                        }
                        else if (reqString == PreferenceConstants.TotpSettingsKeys)
                        {
                            NorenStores.userData.TOTPSettingsKeys(confData);
                        }
                        else if (reqString == PreferenceConstants.LOGIN_HISTORY_DATE_FILTERS)
                        {
                            NorenStores.userData.LoadFilterSettings(confData);
                        }
                        else if (reqString == PreferenceConstants.FeedIVSettings)
                        {
                            NorenStores.userData.LoadFeedIVSettings(confData);
                        }
                        else if (reqString == PreferenceConstants.ColumnsHide)
                        {
                            NorenStores.userData.LoadColumnsHideSettings(confData);
                        }
                        else if (reqString == PreferenceConstants.ColumnsHideAlerts)
                        {
                            NorenStores.userData.LoadColumnsHideAlertsSettings(confData);
                        }
                        else if (reqString == NorenConstants.GetDescription(NorenStores.userData.UserPrivilege))
                        {
                            // The last test compares the tag with the description of the user's
                            // own privilege. A matching config applies ConfigValues and then
                            // ReadAdditionalConfig, and this test is reached only when no
                            // preference constant matched first.
                            NorenStores.userData.ConfigValues(confData);
                            NorenStores.userData.ReadAdditionalConfig(confData);
                        }
                    }
                }
                else
                {
                    // The closing packet logs the tag as updated and reports it to the progress
                    // display, with no AppStatus check here.
                    UFT_Helper.ShowLogMessage(reqString + " is Successfully Updated", string.Empty, LogMsgType.NONE);
                    NorenStores.loginHelper.ProgressDisplay(reqString);
                    // After order-grid settings, the login window refreshes its default symbols
                    // unless a DefaultPopupPage exists.
                    if (reqString == PreferenceConstants.ORDER_GRID_SETTINGS)
                    {
                        if (NorenStores.NorenWindows.DefaultPopupPage != null)
                        {
                            return;
                        }
                        NorenStores.NorenWindows.loginWindow.RefreshDefaultSymbols();
                    }
                }
            });
        }

        /// <summary>
        /// Data packets set the assigned groups. A null payload is skipped, while a payload of
        /// another type reaches SetAssignedGroups as null. The closing packet logs and reports
        /// Assigned Groups to the progress display without checking AppStatus.
        /// </summary>
        public void OnGetAssignedGroups(IExtensible proto, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (!isResFailed)
                {
                    if (proto == null)
                    {
                        return;
                    }
                    EntityList entityList = proto as EntityList;
                    NorenStores.AssignedStore.SetAssignedGroups(entityList);
                    return;
                }
                UFT_Helper.ShowLogMessage("Assigned groups received", string.Empty, LogMsgType.NONE);
                NorenStores.loginHelper.ProgressDisplay("Assigned Groups");
            });
        }

        /// <summary>
        /// Reports the result of switching holdings access on or off. reqID carries the requested
        /// state as text, which GetBoolValue reads, and that state names the action. Without reqID
        /// the action reads Disable.
        /// </summary>
        public void OnToggleHoldingsAccess(IExtensible proto, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                bool isEnable = false;
                if (reqID != null)
                {
                    isEnable = UFT_Convertor.GetBoolValue(Encoding.ASCII.GetString(reqID));
                }
                string action = isEnable ? "Enable" : "Disable";
                if (isResFailed)
                {
                    // A closing packet is reported only when subRespon holds a non-success code,
                    // and the raw subRespon bytes, read as ASCII, are the reason shown. A success
                    // code or a missing subRespon shows nothing.
                    if (subRespon != null && !MilaBex.NorenUtils.IsSuccesCode(subRespon))
                    {
                        string reason = Encoding.ASCII.GetString(subRespon);
                        UFT_Helper.ShowMessageBox(null, ResourceConstants.Error, action + " failed: " + reason, IconType.ERROR);
                        UFT_Helper.ShowLogMessage(action + " failed: " + reason, string.Empty, LogMsgType.NONE);
                        return;
                    }
                }
                else
                {
                    // An Ack with status Ok confirms the change and requests holdings again with
                    // false. Any other status shows RejReason, and a payload that is not an Ack is
                    // ignored.
                    if (proto is Ack ackData)
                    {
                        if (ackData.ReqStatus == "Ok")
                        {
                            UFT_Helper.ShowMessageBox(null, ResourceConstants.Success, action + " completed successfully", IconType.INFORMATION);
                            UFT_Helper.ShowLogMessage(action + " completed successfully", string.Empty, LogMsgType.NONE);
                            NorenStores.redHoldingsViewModel?.RequestHoldings(false);
                            return;
                        }
                        UFT_Helper.ShowMessageBox(null, ResourceConstants.Error, action + " failed: " + ackData.RejReason, IconType.ERROR);
                        UFT_Helper.ShowLogMessage(action + " failed: " + ackData.RejReason, string.Empty, LogMsgType.NONE);
                    }
                }
            });
        }

        /// <summary>
        /// There is no dispatcher hop here. The broadcast is only queued, and the store sees it
        /// when the processor flushes.
        /// </summary>
        public override void OnOrderUpdate(SafBroadcastParams orderBroadcastData, string[] src)
        {
            safOrdBatchProcessorElse.BatchTheElseMsg(orderBroadcastData);
        }

        /// <summary>
        /// There are two OnFillUpdate overloads. This SafBroadcastParams one feeds
        /// safTrdBatchProcessorElse, and the FillBroadcastParams one below feeds
        /// safFillBatchProcessorElse.
        /// </summary>
        public override void OnFillUpdate(SafBroadcastParams fillBroadcastData, string[] src)
        {
            safTrdBatchProcessorElse.BatchTheElseMsg(fillBroadcastData);
        }

        public override void OnFillUpdate(FillBroadcastParams fillBroadcastData, string[] src)
        {
            safFillBatchProcessorElse.BatchTheElseMsg(fillBroadcastData);
        }

        /// <summary>
        /// OFS order broadcasts are not batched. Each goes synchronously into the same
        /// UpdateBracketGridSrc call that OnOFSOrderRecovery uses, but without the ResponseCount
        /// increment.
        /// </summary>
        public override void OnOFSOrdUpdate(SafBroadcastParams orderBroadcastData, string[] src)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                NorenStores.OFSOrderStore.UpdateBracketGridSrc(orderBroadcastData, false);
            });
        }

        /// <summary>
        /// Deserializes the Scripdetails from the Data, Offset and Size slice of the message on the
        /// calling thread. It then queues the result on tlDepthBatchProcessorElse, whose timer
        /// flush passes it to FeedScripWatcher.UpdateFeedScrips.
        /// </summary>
        public override void OnFeedUpdate(Msg tlFeed, bool isIV, byte[] reqID)
        {
            Scripdetails scripdetails = UFT_Convertor.ProtoDeSerializer<Scripdetails>(tlFeed.Data, tlFeed.Offset, tlFeed.Size, true);
            tlDepthBatchProcessorElse.BatchTheElseMsg(scripdetails);
        }

        /// <summary>
        /// Handles the implied-volatility feed. The decode happens on the calling thread, and the
        /// store update is posted with BeginInvoke, which does not wait for the UI thread. Packets
        /// flagged isRequested are decoded and then dropped. For the rest, ScripsStore receives the
        /// implied volatility only when the decode is non-null, and FeedScripWatcher.UpdateScrips
        /// is then called.
        /// </summary>
        public override void OnIVFeedUpdate(Msg ivFeed, bool isRequested, byte[] reqID)
        {
            Scripdetails scripDetails = UFT_Convertor.ProtoDeSerializer<Scripdetails>(ivFeed.Data, ivFeed.Offset, ivFeed.Size, true);
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (!isRequested)
                {
                    if (scripDetails != null)
                    {
                        ScripsStore.UpdateImpliedVol(scripDetails);
                    }
                    FeedScripWatcher.UpdateScrips(scripDetails);
                }
            }));
        }

        /// <summary>
        /// Decodes the same way as OnFeedUpdate, but queues the result on tlFeedBatchProcessorElse
        /// for ScripsStore.UpdateFeeds.
        /// </summary>
        public override void OnTLFeedUpdate(Msg tlFeed, string[] src)
        {
            Scripdetails scripdetails = UFT_Convertor.ProtoDeSerializer<Scripdetails>(tlFeed.Data, tlFeed.Offset, tlFeed.Size, true);
            tlFeedBatchProcessorElse.BatchTheElseMsg(scripdetails);
        }

        /// <summary>
        /// Depth updates are not batched. Each decoded packet is posted asynchronously to
        /// DepthScripWatcher.ProcessDepth, and a failed decode is skipped.
        /// </summary>
        public override void OnTLDepthUpdate(Msg tlFeed, string[] src)
        {
            Scripdetails scripdetails = UFT_Convertor.ProtoDeSerializer<Scripdetails>(tlFeed.Data, tlFeed.Offset, tlFeed.Size, true);
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (scripdetails != null)
                {
                    DepthScripWatcher.ProcessDepth(scripdetails);
                }
            }));
        }

        /// <summary>
        /// Handles a notice that some user has logged in, and the UI-thread work decides between
        /// the current user and another one.
        /// </summary>
        public override void OnLoginNotify(LoginResponse isLoggedIn, string[] src, byte[] reqID = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                // For the logged-in user with Userdetails, the notice is ignored unless its access
                // type is WEB-NET or is one of the user's AccessTypes.
                if (NorenStores.userData.LoggedInUser == isLoggedIn.UserId && isLoggedIn.Userdetails != null)
                {
                    if (isLoggedIn.AccessType != "WEB-NET" && !NorenStores.userData.AccessTypes.Contains(isLoggedIn.AccessType))
                    {
                        return;
                    }
                    UFT_Helper.ShowLogMessage($"User is {isLoggedIn.UserId} successfully logged in from somewhere else", string.Empty, LogMsgType.IMMEDIATE);

                    // The app exits only when both values differ from this client's own.
                    // LoginProcId is compared with the local IP address, an asterisk and the
                    // current process id, and the session id is compared with the user's session
                    // id. A notice that matches either one leaves the app running after the log
                    // line.
                    if (AppNetWork.GET_MY_IP_ADDRESS() + "*" + Process.GetCurrentProcess().Id.ToString() != isLoggedIn.LoginProcId && NorenStores.userData.UserSessionID != isLoggedIn.Userdetails.UserSessId)
                    {
                        string msg = $"User {isLoggedIn.UserId} is logged in somewhere else";
                        // The main window is hidden at once. ExitApplication is called after
                        // ShowMessageBox returns, inside the same action queued through
                        // RunOnStaThreadWhenReady.
                        NorenStores.NorenWindows.mainWindow.Hide();
                        UFT_Helper.RunOnStaThreadWhenReady(500, () =>
                        {
                            UFT_Helper.ShowMessageBox(null, ResourceConstants.Alert, msg, MsgBoxButtons.OK, IconType.WARNING, true, string.Empty);

                            UFT_Exit.ExitApplication(ExitType.EXIT, string.Empty);
                        });
                        return;
                    }
                }
                else
                {
                    // Notices about other users, and a notice about the logged-in user that has no
                    // Userdetails, are recorded through NewUserLogin with true.
                    NorenStores.userData.NewUserLogin(isLoggedIn, true);
                }
            });
        }

        /// <summary>
        /// Handles a logout notice. For the logged-in user, after the same access-type filter as
        /// OnLoginNotify, the app always hides and exits, with no process or session comparison.
        /// For any other user the notice goes to NewUserLogin with false.
        /// </summary>
        public override void OnLogoutNotify(LoginResponse isLoggedIn, string[] src, byte[] reqId = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (NorenStores.userData.LoggedInUser == isLoggedIn.UserId)
                {
                    if (isLoggedIn.AccessType != "WEB-NET" && !NorenStores.userData.AccessTypes.Contains(isLoggedIn.AccessType))
                    {
                        return;
                    }

                    UFT_Helper.ShowLogMessage($"User is {isLoggedIn.UserId} successfully logged out from somewhere else", string.Empty, LogMsgType.IMMEDIATE);
                    string msg = $"User {isLoggedIn.UserId} is logged out from somewhere else";
                    NorenStores.NorenWindows.mainWindow.Hide();
                    UFT_Helper.RunOnStaThreadWhenReady(500, () =>
                    {
                        UFT_Helper.ShowMessageBox(null, ResourceConstants.Alert, msg, MsgBoxButtons.OK, IconType.WARNING, true, string.Empty);
                        UFT_Exit.ExitApplication(ExitType.EXIT, string.Empty);
                    });
                    return;
                }
                NorenStores.userData.NewUserLogin(isLoggedIn, false);
            });
        }

        /// <summary>
        /// Adds a pushed position to the position alerts view only for role names containing DEALER
        /// or DL_NET. The PositionsItem is built before the role test, so it is created even when
        /// it is then dropped.
        /// </summary>
        public override void OnPositionAlertsPushNotify(GetPositions GetPositions, string[] src, byte[] reqId = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                PositionsItem positionsItem = new PositionsItem(GetPositions, false, false, false, false, false);
                if (NorenStores.userData.UserRoleName.Contains("DEALER"))
                {
                    NorenStores.positionAlertsViewModel?.AddPosition(positionsItem);
                    return;
                }
                if (NorenStores.userData.UserRoleName.Contains("DL_NET"))
                {
                    NorenStores.positionAlertsViewModel?.AddPosition(positionsItem);
                }
            });
        }

        /// <summary>
        /// Removes positions for the given account keys, using the same DEALER or DL_NET role test
        /// as the push notice.
        /// </summary>
        public override void OnPositionAlertsPopNotify(KeyFields popKeys, string[] src, byte[] reqId = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (NorenStores.userData.UserRoleName.Contains("DEALER"))
                {
                    NorenStores.positionAlertsViewModel?.RemoveAccountPositions(popKeys.Keys);
                    return;
                }
                if (NorenStores.userData.UserRoleName.Contains("DL_NET"))
                {
                    NorenStores.positionAlertsViewModel?.RemoveAccountPositions(popKeys.Keys);
                }
            });
        }

        /// <summary>
        /// Here the role name must contain ALERT instead, and a payload that is not GetPositions is
        /// skipped.
        /// </summary>
        internal void OnPositionAlertUpdate(IExtensible proto, string[] src)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                GetPositions getPositions = proto as GetPositions;
                if (getPositions != null)
                {
                    PositionsItem positionsItem = new PositionsItem(getPositions, false, false, false, false, false);
                    if (NorenStores.userData.UserRoleName.Contains("ALERT"))
                    {
                        NorenStores.positionAlertsViewModel?.AddPosition(positionsItem);
                    }
                }
            });
        }

        /// <summary>
        /// Broker exchange messages go to the exchange message column, prefixed with the segment
        /// when one is set. An empty message is dropped.
        /// </summary>
        public override void OnBrkExchMsgReceived(ExchangeBrokerMsg brkExchMsg, string[] src, byte[] reqId = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (string.IsNullOrEmpty(brkExchMsg.YelExchMsg))
                {
                    return;
                }

                if (!string.IsNullOrEmpty(brkExchMsg.ExchSeg))
                {
                    UFT_Helper.ShowLogMessage(brkExchMsg.ExchSeg + " - " + brkExchMsg.YelExchMsg, ResourceConstants.ExchangeMessageColumn, LogMsgType.NONE);
                    return;
                }
                UFT_Helper.ShowLogMessage(brkExchMsg.YelExchMsg, ResourceConstants.ExchangeMessageColumn, LogMsgType.NONE);
            });
        }

        /// <summary>
        /// Exchange broadcast messages are logged as [time] segment - message, with the time
        /// converted from ExchTimeStamp. Example: segment SEG with the text Halt becomes [time] SEG
        /// - Halt.
        /// </summary>
        public override void OnExchMsgReceived(ExchangeBcstMsg excMsg, string[] src, Msg excMsgData)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (string.IsNullOrEmpty(excMsg.ExchMsg))
                {
                    return;
                }

                string dateaAndTime = UFT_Convertor.GetDateAndTimeFromUnixTime(excMsg.ExchTimeStamp, string.Empty);
                dateaAndTime = "[" + dateaAndTime + "] " + excMsg.ExchSeg + " - " + excMsg.ExchMsg;

                UFT_Helper.ShowLogMessage(dateaAndTime, ResourceConstants.ExchangeMessageColumn, LogMsgType.NONE);
            });
        }

        /// <summary>
        /// Each non-empty key of an admin message becomes one line in the admin message column. A
        /// null or empty key list logs nothing.
        /// </summary>
        public override void OnAdminMsgReceived(KeyFields keyValues, string[] src, byte[] reqId = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (keyValues.Keys != null && keyValues.Keys.Count > 0)
                {
                    foreach (string key in keyValues.Keys)
                    {
                        if (!string.IsNullOrEmpty(key))
                        {
                            UFT_Helper.ShowLogMessage(key, ResourceConstants.AdminMessageColumn, LogMsgType.NONE);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// The checker view model is created on first use and kept in NorenStores, so later limit
        /// requests bind to the same instance.
        /// </summary>
        public override void OnReqLimReceived(Limits limitsData, string[] src, byte[] reqId = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (NorenStores.checkerWinViewModel == null)
                {
                    NorenStores.checkerWinViewModel = new CheckerWinViewModel();
                }
                NorenStores.checkerWinViewModel.BindLimitData(limitsData);
            });
        }

        /// <summary>
        /// Collects net positions for the dealer net-position view. reqID must match that view's
        /// current RequestNumer as text; packets for an older request, or with no view open, are
        /// not applied. Example: with RequestNumer 7, only packets tagged 7 are added.
        /// </summary>
        public void OnGetNetPositions(IExtensible proto, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                GetPositions getPositions = proto as GetPositions;
                string reqString = string.Empty;
                if (reqID != null)
                {
                    reqString = Encoding.ASCII.GetString(reqID);
                }
                if (isResFailed)
                {
                    if (reqString == NorenStores.dlrNetPosViewModel?.RequestNumer.ToString())
                    {
                        UFT_Helper.ShowLogMessage("Net positions received for " + NorenStores.userData.LoggedInUser + " - " + NorenStores.dlrNetPosViewModel.PositionsList?.Count.ToString(), string.Empty, LogMsgType.FAST_LOG);
                        NorenStores.dlrNetPosViewModel.OnPositionsLoaded();
                    }
                    // The Net Positions sub-status is removed on every closing packet, whether or
                    // not the request number matched.
                    NorenStores.reconHelper.RemoveSubStatus("Net Positions");
                }
                if (!isResFailed)
                {
                    // ResponseCount rises for every data packet, including packets for an older
                    // request.
                    NorenStores.reconHelper.ResponseCount++;
                    if (reqString == NorenStores.dlrNetPosViewModel?.RequestNumer.ToString() && getPositions != null)
                    {
                        NorenStores.dlrNetPosViewModel.AddPositions(getPositions, false, false);
                    }
                }
            });
        }

        /// <summary>
        /// Dealer counterpart of OnGetNetPositions. It calls AddOrUpdatePosition(getPositions,
        /// false, true) in place of AddPositions and removes the Dealer Positions sub-status.
        /// </summary>
        public void OnGetDealerPositions(IExtensible proto, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                GetPositions getPositions = proto as GetPositions;
                string reqString = string.Empty;
                if (reqID != null)
                {
                    reqString = Encoding.ASCII.GetString(reqID);
                }
                if (isResFailed)
                {
                    if (reqString == NorenStores.dlrNetPosViewModel?.RequestNumer.ToString())
                    {
                        UFT_Helper.ShowLogMessage("Dealer positions received for " + NorenStores.userData.LoggedInUser + " - " + NorenStores.dlrNetPosViewModel.PositionsList?.Count.ToString(), string.Empty, LogMsgType.FAST_LOG);
                        NorenStores.dlrNetPosViewModel.OnPositionsLoaded();
                    }
                    NorenStores.reconHelper.RemoveSubStatus("Dealer Positions");
                }
                if (!isResFailed)
                {
                    NorenStores.reconHelper.ResponseCount++;
                    if (reqString == NorenStores.dlrNetPosViewModel?.RequestNumer.ToString() && getPositions != null)
                    {
                        NorenStores.dlrNetPosViewModel.AddOrUpdatePosition(getPositions, false, true);
                    }
                }
            });
        }

        /// <summary>
        /// Sends live net position updates to the dealer net-position view with true as the first
        /// flag. The view model must exist, because there is no null check.
        /// </summary>
        internal void OnNetPositionUpdate(IExtensible proto, string[] src)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                GetPositions getPositions = proto as GetPositions;
                NorenStores.dlrNetPosViewModel.AddOrUpdatePosition(getPositions, true, false);
            });
        }

        /// <summary>
        /// Does the same as OnNetPositionUpdate but passes false as the first flag.
        /// </summary>
        internal void OnNetPositionBroadcast(IExtensible proto, string[] src)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                GetPositions getPositions = proto as GetPositions;
                NorenStores.dlrNetPosViewModel.AddOrUpdatePosition(getPositions, false, false);
            });
        }

        /// <summary>
        /// Resets the tradable flags in ExchProd_Data on the UI thread first. Because Invoke waits,
        /// the base handler runs only after that reset.
        /// </summary>
        public override void OnExchStatusUpdate(MarketStatusMsg marketStatus, string[] src, Msg statusMsg)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                ExchProd_Data.ResetMarketStatusTradable(marketStatus);
            });
            base.OnExchStatusUpdate(marketStatus, src, statusMsg);
        }

        /// <summary>
        /// Unlike the feed handlers, this one decodes the scrip inside the UI-thread call. The base
        /// handler runs after the store update.
        /// </summary>
        public override void OnAUScripUpdate(Msg scripMsg, string[] src)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                Scripdetails scripdetails = UFT_Convertor.ProtoDeSerializer<Scripdetails>(scripMsg.Data, scripMsg.Offset, scripMsg.Size, true);
                if (scripdetails != null)
                {
                    ScripsStore.UpdateScrip(scripdetails);
                }
            });
            base.OnAUScripUpdate(scripMsg, src);
        }

        /// <summary>
        /// The notification is shown only when AddActivatedClients returns true, and
        /// activateClientViewModel must exist.
        /// </summary>
        public override void OnActivateAccountNotify(EntityListItem entityItem, string[] src, byte[] reqId = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (NorenStores.activateClientViewModel.AddActivatedClients(entityItem))
                {
                    NorenStores.NotificationPopup.ShowNotification("Account Activated", "Account activated for " + entityItem.Id);
                }
            });
        }

        /// <summary>
        /// Alerts with text are logged as type name : message in the alert column and shown as a
        /// notification. The base handler runs even for an empty alert.
        /// </summary>
        public override void OnAlertsNotify(MessageStreamAlerts alerts, string[] src, byte[] reqId = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (string.IsNullOrEmpty(alerts.MessageString))
                {
                    return;
                }
                string message = UFT_Helper.GetAlertTypeName(alerts.MsgType) + " : " + alerts.MessageString;
                UFT_Helper.ShowLogMessage(message, ResourceConstants.AlertMessageColumn, LogMsgType.NONE);
                NorenStores.NotificationPopup.ShowNotification("Alert", message);
            });
            base.OnAlertsNotify(alerts, src, reqId);
        }

        /// <summary>
        /// Every UI message is first processed by the message-type view model, which returns the
        /// text to show. Type 4 gives an info popup. Types 1 and 2 use order or trade popups in
        /// their own category only when SHOW_UI_MSG_POPUPS is true, which defaults to false.
        /// Otherwise, and for any other type, a plain Message notification is shown.
        /// </summary>
        public override void OnGetUiMsgTypeUpdate(UiMsgData uiMsgData, string[] src)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (uiMsgData != null)
                {
                    string message = NorenStores.messageTypeViewModel.ProcessUIMessageItem(uiMsgData, false);
                    if (uiMsgData.UiMsgType == 4)
                    {
                        NorenStores.NotificationPopup.ShowNotification("Message", message, "MSG_INFO");
                        return;
                    }
                    if (uiMsgData.UiMsgType == 1)
                    {
                        if (NorenStores.settingsStore.GetValue(UFTConstants.SHOW_UI_MSG_POPUPS, false))
                        {
                            NorenStores.NotificationPopup.ShowNotification("Message", message, "MSG_ORDER", uiMsgData, MultiPopUpCategory.ORDER_ALERT);
                            return;
                        }
                        NorenStores.NotificationPopup.ShowNotification("Message", message);
                        return;
                    }
                    if (uiMsgData.UiMsgType == 2)
                    {
                        if (NorenStores.settingsStore.GetValue(UFTConstants.SHOW_UI_MSG_POPUPS, false))
                        {
                            NorenStores.NotificationPopup.ShowNotification("Message", message, "MSG_TRADE", uiMsgData, MultiPopUpCategory.TRADE_ALERT);
                            return;
                        }
                        NorenStores.NotificationPopup.ShowNotification("Message", message);
                        return;
                    }
                    NorenStores.NotificationPopup.ShowNotification("Message", message);
                }
            });
        }

        /// <summary>
        /// Handles a placed trigger order. The tag OI_CREATION separates the OI flow from other
        /// requests, whose tag is passed to the failure handler. Success needs an OiCreation with
        /// PlaceOrderParams; otherwise nothing is done.
        /// </summary>
        public void OnOiCreationPlaced(IExtensible proto, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                OiCreation oiCreation = proto as OiCreation;
                string reqString = string.Empty;
                if (reqID != null)
                {
                    reqString = Encoding.ASCII.GetString(reqID);
                }
                if (isResFailed)
                {
                    if (reqString == "OI_CREATION")
                    {
                        NorenStores.triggerOrderBookViewModel.OnOiPlaceFailed();
                        return;
                    }
                    NorenStores.triggerOrderBookViewModel.OnPlaceFailed(reqString);
                    return;
                }
                if (oiCreation != null)
                {
                    if (reqString == "OI_CREATION")
                    {
                        if (oiCreation.PlaceOrderParams != null)
                        {
                            NorenStores.triggerOrderBookViewModel.OnOiPlaced(oiCreation);
                            return;
                        }
                    }
                    else if (oiCreation.PlaceOrderParams != null)
                    {
                        NorenStores.triggerOrderBookViewModel.OnPlaced(oiCreation);
                    }
                }
            });
        }

        /// <summary>
        /// Modify counterpart of OnOiCreationPlaced, with the same tag split and the same
        /// PlaceOrderParams requirement.
        /// </summary>
        public void OnOiCreationModified(IExtensible proto, bool isResFailed, byte[] reqID = null, byte[] subRespon = null)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                OiCreation oiCreation = proto as OiCreation;
                string reqString = string.Empty;
                if (reqID != null)
                {
                    reqString = Encoding.ASCII.GetString(reqID);
                }
                if (isResFailed)
                {
                    if (reqString == "OI_CREATION")
                    {
                        NorenStores.triggerOrderBookViewModel.OnOiModifyFailed();
                        return;
                    }
                    NorenStores.triggerOrderBookViewModel.OnModifyFailed(reqString);
                    return;
                }
                if (oiCreation != null)
                {
                    if (reqString == "OI_CREATION")
                    {
                        if (oiCreation.PlaceOrderParams != null)
                        {
                            NorenStores.triggerOrderBookViewModel.OnOiModified(oiCreation);
                            return;
                        }
                    }
                    else if (oiCreation.PlaceOrderParams != null)
                    {
                        NorenStores.triggerOrderBookViewModel.OnModified(oiCreation);
                    }
                }
            });
        }

        /// <summary>
        /// Handles a leg order broadcast. The order is viewed once, recorded as a trade when
        /// ReportType is 49, and viewed again with a flag taken from MarketOrdersValidation on its
        /// PriceType.
        /// </summary>
        public override void OnGetCNTOrderUpdate(SafBroadcastParams orderBroadcastData, string[] src)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (orderBroadcastData != null)
                {
                    // The leg order book's flat list (the order, then its legs).
                    CNTOrdersStore.ViewOrder(orderBroadcastData);
                    // The nested OnGetCNTTradeUpdate runs inline because this code is already on
                    // the dispatcher thread, so the trade is recorded before the second ViewOrder
                    // call.
                    if (orderBroadcastData.ReportType == 49)
                    {
                        OnGetCNTTradeUpdate(orderBroadcastData, src);
                    }
                    if (DataValidator.MarketOrdersValidation(orderBroadcastData.PriceType))
                    {
                        CNTOrdersStore.ViewOrder(orderBroadcastData, true);
                        return;
                    }
                    CNTOrdersStore.ViewOrder(orderBroadcastData, false);
                }
            });
        }

        /// <summary>
        /// Both OnGetCNTTradeUpdate overloads record into CNTTradesStore on the UI thread and skip
        /// null data.
        /// </summary>
        public override void OnGetCNTTradeUpdate(SafBroadcastParams orderBroadcastData, string[] src)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (orderBroadcastData != null)
                {
                    CNTTradesStore.RecordTrade(orderBroadcastData);
                }
            });
        }

        public override void OnGetCNTTradeUpdate(FillBroadcastParams fillBroadcastData, string[] src)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (fillBroadcastData != null)
                {
                    CNTTradesStore.RecordTrade(fillBroadcastData);
                }
            });
        }

        /// <summary>
        /// Threshold data is dropped while the threshold alerts view model does not exist, and
        /// payloads that are not ThresholdData are skipped.
        /// </summary>
        public void OnInitThresholdData(IExtensible userResponse, string[] src)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (NorenStores.thresholdAlertsViewModel == null)
                {
                    return;
                }

                ThresholdData thresholdData = userResponse as ThresholdData;
                if (thresholdData != null)
                {
                    NorenStores.thresholdAlertsViewModel.MsgHandler(thresholdData);
                }
            });
        }

        /// <summary>
        /// Unlike the pushed and updated position alerts, this broadcast adds the position with no
        /// role-name test.
        /// </summary>
        internal void OnPositionAlertBroadcast(IExtensible userResponse, string[] src)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                GetPositions getPositions = userResponse as GetPositions;
                if (getPositions != null)
                {
                    PositionsItem positionsItem = new PositionsItem(getPositions, false, false, false, false, false);
                    NorenStores.positionAlertsViewModel?.AddPosition(positionsItem);
                }
            });
        }
    }
}
